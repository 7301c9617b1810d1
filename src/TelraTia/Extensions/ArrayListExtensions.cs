using System.Collections;
using System.Collections.Generic;

namespace TelraTia.Extensions
{
    public static class ArrayListExtensions
	{
		/// <summary>
		/// Casts each element to T.
		/// </summary>
		public static IList<T> ToList<T>(this ArrayList self)
		{
			var list = new List<T>(self.Count);
			foreach (object item in self)
			{
				list.Add((T)item);
			}
			return list;
		}
	}
}
