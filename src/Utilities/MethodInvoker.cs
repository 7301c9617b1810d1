using UnityEngine;
using System.Reflection;
using System.Collections.Generic;

namespace Utilities
{
    public static class MethodInvoker 
    {
        private static Dictionary<string, MethodInfo[]> m_MethodInfos = new Dictionary<string, MethodInfo[]>(); 

        /// <summary>
        /// <para>This method automatically caches methodInfo.</para>
        /// 
        /// <para>Gets all the methods in a type.</para>
        /// <para>Invokes all the methods whose name contains the specified method name.</para>
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="methodName"></param>
        /// <param name="param"></param>
        /// <typeparam name="T"></typeparam>
        public static void CallMethodWithNameContaining<T>(T instance, string methodName, object[] param)
        {
            string typeName = instance.GetType().AssemblyQualifiedName;

            if (!m_MethodInfos.ContainsKey(typeName))
            {
                MethodInfo[] methodsInfos = instance.GetType().GetMethods
                    (BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                m_MethodInfos.Add(typeName, methodsInfos);
            }

            for (int i = 0; i < m_MethodInfos[typeName].Length; i ++)
            {
                if (m_MethodInfos[typeName][i].Name.Contains(methodName))
                {
                    m_MethodInfos[typeName][i].Invoke(instance, param);
                }
            }


        }
    } 
}
