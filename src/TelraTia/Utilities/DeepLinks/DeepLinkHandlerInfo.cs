/*
 * Wraps one reflected method as a deep-link handler. At construction it caches the method's
 * parameter list and a "DeclaringType:Name" label, and records whether the handler overrides
 * others. Calls go through reflection with no target object.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Assertions;
using static Debudge;

namespace TelraTia.Utilities.DeepLinks
{
    public class DeepLinkHandlerInfo
    {
		const string CLASS_AND_METHOD_TEMPLATE = "{0}:{1}";

		//Cached variables
		readonly MethodInfo m_MethodInfo;
		readonly bool m_IsOverridingHandler;
		readonly string m_ClassAndMethodName;
		readonly ParameterInfo[] m_Parameters;

		public DeepLinkHandlerInfo(MethodInfo info, bool overrideHandlers)
		{
			m_MethodInfo = info;
			m_IsOverridingHandler = overrideHandlers;
			// A method Open on type A.B gives "A.B:Open".
			m_ClassAndMethodName = string.Format(CLASS_AND_METHOD_TEMPLATE, m_MethodInfo.DeclaringType, m_MethodInfo.Name);
			m_Parameters = info.GetParameters();
		}

		public int NbParameters
		{
			get { return m_Parameters.Length; }
		}

		public bool IsOverridingHandler
		{
			get { return m_IsOverridingHandler; }
		}

		public string ClassAndMethodName
		{
			get { return m_ClassAndMethodName; }
		}

		public ParameterInfo[] Parameters
		{
			get { return m_Parameters; }
		}
		
		public void InvokeMethod(List<object> parameters)
		{
			// A null target means only static methods can be invoked. The list must match
			// Parameters in count and types, or reflection throws.
			m_MethodInfo.Invoke(null, parameters.ToArray());
		}
    }
}
