/*
 * Holds either a fixed Vector3 or a Transform, with selected indexing choices to say which
 * applies.
 */
using UnityEngine;

public class Vector3OrTransform {
	public int selected = vector3Selected;
	public Vector3 vector = new Vector3();
	public Transform transform = null;
	
	public static readonly string[] choices = new string[]{"Vector3","Transform"};
	public static readonly int vector3Selected = 0, transformSelected = 1;
}
