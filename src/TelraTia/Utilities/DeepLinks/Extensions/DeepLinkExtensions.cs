/*
 * Scans every assembly in the current domain for types assignable to a given type, excluding
 * itself.
 */
using System;
using System.Linq;

namespace TelraTia.Utilities.DeepLinks.Extensions
{
	public static class DeepLinkExtensions
	{
		public static Type[] GetDerivedTypes(this Type t)
		{
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).Where(x => t.IsAssignableFrom(x) && t != x).ToArray();
		}
	}
}
