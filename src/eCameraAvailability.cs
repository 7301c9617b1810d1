/*
 * Bit flags in which BOTH is 3; UNSPECIFIED_LOCATION, left unassigned, follows as 4.
 */
using UnityEngine;

public enum eCameraAvailability
{
	NONE = 0,
	FRONT = 1 << 0,
	BACK = 1 << 1,
	BOTH = (FRONT | BACK),
	UNSPECIFIED_LOCATION	// iOS 5
}
