using System;
using UnityEngine;

/// <summary>
/// This class is a custom attribute, that will draw a popup menu to the inspector and
/// list all the different pack names.
/// </summary>
[AttributeUsage(AttributeTargets.Field, Inherited = true)]
public class PackDefinitionPackAttribute : PropertyAttribute
{
	/// <summary>
	/// Initializes a new instance of the <see cref="PackDefinitionPackAttribute"/> class.
	/// </summary>
	public PackDefinitionPackAttribute()
	{
	}
}
