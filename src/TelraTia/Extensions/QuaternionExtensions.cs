/*
 * Checks that a quaternion has no NaN component and is not all zeros.
 */
using UnityEngine;

namespace TelraTia.Extensions
{
    	public static class QuaternionExtensions
	{
        public static bool IsValid(this Quaternion quaternion)
        {
            // A NaN in any component makes the sum NaN, so one test covers all four.
            var isNAN = float.IsNaN(quaternion.x + quaternion.y + quaternion.z + quaternion.w);
            var isZeroQuaternion = quaternion.x == 0f && quaternion.y == 0f && quaternion.z == 0f && quaternion.w == 0f;

            return !isNAN && !isZeroQuaternion;
        }
    }
}
