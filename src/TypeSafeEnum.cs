/*
 * Base for string-named enumerations built from public static fields. The constructor records each
 * instance in a static list per concrete type. An instance's Value is the name of the public
 * static field of its type that holds it, found by reflection and cached. String conversions look
 * names up in those lists: the non-generic lookup scans every registered type, while the generic
 * lookup checks only the exact type given. Values returns a per-type list with repeated names
 * reduced to one entry, built on first access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class TypeSafeEnum
{
	/// <summary>
	/// Every constructed instance, keyed by its concrete type, in construction order.
	/// </summary>
	private static Dictionary<Type, List<TypeSafeEnum>> m_Values = new Dictionary<Type, List<TypeSafeEnum>>();

	private static Dictionary<Type, List<TypeSafeEnum>> m_DistinctValues = new Dictionary<Type, List<TypeSafeEnum>>();

	private string m_Value;

	public List<TypeSafeEnum> Values
	{
		get
		{
			InitializeDistinctValues();
			return m_DistinctValues[GetType()];
		}
	}

	public string Value
	{
		get
		{
			// An instance held by no matching static field gets an empty name, so the reflection
			// lookup reruns on each access.
			if (string.IsNullOrEmpty(m_Value))
			{
				m_Value = GetValue();
			}
			return m_Value;
		}
	}

	protected TypeSafeEnum()
	{
		if (!m_Values.ContainsKey(GetType()))
		{
			m_Values.Add(GetType(), new List<TypeSafeEnum>());
		}
		m_Values[GetType()].Add(this);
	}

	public override string ToString()
	{
		return Value;
	}

	public static implicit operator string(TypeSafeEnum typeSafeEnum)
	{
		return typeSafeEnum.Value;
	}

	public static implicit operator TypeSafeEnum(string value)
	{
		return ImplicitOperator(value);
	}

	public static TypeSafeEnum ImplicitOperator(string value)
	{
		TypeSafeEnum typeSafeEnum;
		if (TryGetValue(value, out typeSafeEnum))
		{
			return typeSafeEnum;
		}
		// A string matching no registered name throws.
		throw new InvalidCastException();
	}

	public static T CastedImplicitOperator<T>(string value) where T : TypeSafeEnum
	{
		T typeSafeEnum;
		if (TryGetCastedValue<T>(value, out typeSafeEnum))
		{
			return typeSafeEnum;
		}
		throw new InvalidCastException();
	}

	protected string GetValue()
	{
		string result = string.Empty;
		// FlattenHierarchy also returns public static fields declared on base classes.
		FieldInfo[] fields = GetType().GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
		for (int i = 0; i < fields.Length; i++)
		{
			if ((fields[i].FieldType.IsSubclassOf(typeof(TypeSafeEnum)) || fields[i].FieldType == typeof(TypeSafeEnum)) && fields[i].GetValue(null) != null && fields[i].GetValue(null).Equals(this))
			{
				result = fields[i].Name;
				break;
			}
		}
		return result;
	}

	protected static bool TryGetValue(string value, out TypeSafeEnum typeSafeEnum)
	{
		bool result = false;
		typeSafeEnum = null;
		// Scans every registered type and keeps overwriting on a match, so when names collide
		// across types the last one scanned wins.
		for (int i = 0; i < m_Values.Values.Count; i++)
		{
			List<TypeSafeEnum> list = m_Values.Values.ElementAt(i);
			for (int j = 0; j < list.Count; j++)
			{
				if (list[j].Value == value)
				{
					typeSafeEnum = list[j];
					result = true;
				}
			}
		}
		return result;
	}

	protected static bool TryGetCastedValue<T>(string value, out T typeSafeEnum) where T : TypeSafeEnum
	{
		typeSafeEnum = null;
		Type type = typeof(T);
		// Only instances registered under exactly T are found; subclasses of T sit under their own
		// keys.
		if (m_Values.ContainsKey(type))
		{
			List<TypeSafeEnum> list = m_Values[type];
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Value == value)
				{
					typeSafeEnum = (T)list[i];
					return true;
				}
			}
		}
		return false;
	}

	private void InitializeDistinctValues()
	{
		if (!m_DistinctValues.ContainsKey(GetType()))
		{
			// For a repeated name the earlier instance is removed and the later kept: [A, B, A2]
			// with A and A2 sharing a name becomes [B, A2].
			List<TypeSafeEnum> list = new List<TypeSafeEnum>(m_Values[GetType()]);
			for (int i = 0; i < m_Values[GetType()].Count - 1; i++)
			{
				for (int j = i + 1; j < m_Values[GetType()].Count; j++)
				{
					if (m_Values[GetType()][i].ToString() == m_Values[GetType()][j].ToString())
					{
						list.Remove(m_Values[GetType()][i]);
					}
				}
			}
			// Built once per type, so instances constructed after the first Values access are not
			// added.
			m_DistinctValues.Add(GetType(), list);
		}
	}
}
