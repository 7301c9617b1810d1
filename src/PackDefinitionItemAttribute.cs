using System;
using UnityEngine;

/// <summary>
/// This class is a custom attribute, that will draw a popup menu to the inspector and
/// list all the different item names associated with a specific pack.
/// </summary>
[AttributeUsage(AttributeTargets.Field, Inherited = true)]
public class PackDefinitionItemAttribute : PropertyAttribute
{
	/// <summary>
	/// Chooses whether the inspector popup writes the pack name or the variable name into the
	/// field.
	/// </summary>
	public enum eAttributeType
	{
		PACK_NAME,
		VARIABLE_NAME
	}
	
	private readonly string m_Pack;
	private readonly eAttributeType m_AttributeType;

	/// <summary>
	/// Initializes a new instance of the <see cref="PackDefinitionItemAttribute"/> class.
	/// </summary>
	public PackDefinitionItemAttribute(string pack, eAttributeType attributeType = eAttributeType.PACK_NAME)
	{
		m_Pack = pack;
		m_AttributeType = attributeType;
	}

	/// <summary>
	/// Gets the pack string we want to listup the item names for.
	/// </summary>
	public string Pack
	{
		get
		{
			return m_Pack;
		}
	}

	/// <summary>
	/// Gets the type of value that be set to the returned string.
	/// </summary>
	public eAttributeType AttributeType
	{
		get
		{
			return m_AttributeType;
		}
	}

}
