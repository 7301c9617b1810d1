/*
 * Holds Vector3 points, Transforms or a path name, with selected indexing choices (0, 1 or 2) to
 * say which applies.
 */
using UnityEngine;

public class Vector3OrTransformArray {
	public int selected = vector3Selected;
	public Vector3[] vectorArray;
	public Transform[] transformArray;
	public string pathName;
	
	public static readonly string[] choices = new string[]{"Vector3","Transform", "Path"};
	public static readonly int vector3Selected = 0, transformSelected = 1, iTweenPathSelected = 2;
}
