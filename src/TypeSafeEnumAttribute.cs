/*
 * Unity field attribute carrying a Type in its readonly Type field.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class TypeSafeEnumAttribute : PropertyAttribute
{
	public readonly Type Type;

	public TypeSafeEnumAttribute(Type type)
	{
		Type = type;
	}
}
