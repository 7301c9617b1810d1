/*
 * Value type holding one finger's touch data; it is copied wherever it is passed.
 */
using UnityEngine;

public struct TouchEvent
{
	public int fingerId;
	public Vector2 position;
	public Vector2 deltaPosition;
	public float deltaTime;
	public int tapCount;
	public TouchPhase phase;
}
