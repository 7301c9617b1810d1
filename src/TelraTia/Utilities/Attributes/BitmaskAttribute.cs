/*
 * Unity PropertyAttribute that stores the Type given to its constructor and exposes it read-only
 * through PropertyType.
 */
using System;
using UnityEngine;

namespace TelraTia.Utilities.Attributes
{
	public class BitmaskAttribute : PropertyAttribute
	{
		private Type m_PropertyType;
		
		public BitmaskAttribute (Type type)
		{
			m_PropertyType = type;
		}
		
		public Type PropertyType
		{
			get { return m_PropertyType; }
		}
	}
}
