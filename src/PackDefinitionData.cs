/*
 * Creates two static readonly PackDefinitionData instances once, when the type initializes.
 */
using UnityEngine;

public class PackDefinitionData : TypeSafeEnum
{
	public static readonly PackDefinitionData ActivitiesPack = new PackDefinitionData();
	public static readonly PackDefinitionData PuppiesPack = new PackDefinitionData();
}
