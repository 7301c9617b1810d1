/*
 * Transform helpers that set world scale through local scale, reset local values, and collect
 * transforms in a subtree whose names contain a substring.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.Extensions
{
    public static class TransformExtensions
	{
		public static void SetLossyScale(this Transform self, Vector3 lossyScale)
		{
			// Multiplies local scale by the ratio of the wanted lossy scale to the current lossy
			// scale.
			self.localScale = self.localScale.Mul(lossyScale).Div(self.lossyScale);
		}

		public static void ResetLocalValues(this Transform self)
		{
			self.localScale = Vector3.one;
			self.localPosition = Vector3.zero;
			self.localEulerAngles = Vector3.zero;
		}

		public static void FindChildrenByName(this Transform self, ref List<Transform> children, string name, bool ignoreCase = false)
		{
			// Self is tested before its children, so matches are appended in depth-first pre-order
			// and can include the starting transform.
			if (self.name.Contains(name, ignoreCase ? System.StringComparison.CurrentCultureIgnoreCase : System.StringComparison.CurrentCulture))
				children.Add(self);

			for (int i = 0; i < self.childCount; i++)
			{
				FindChildrenByName(self.GetChild(i), ref children, name, ignoreCase);
			}
		}
	}
}
