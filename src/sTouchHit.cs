using System;
using UnityEngine;

/// <summary>
/// One object under a finger. Sorted, hits go from the highest touch priority down, and the nearest
/// first within a priority.
/// </summary>
public struct sTouchHit : IComparable<sTouchHit>
{
    public int FingerId;
    public TouchHandler.Priority Priority;
    public Transform ColliderTransform;
    public float Distance;

    public sTouchHit(int fingerId, TouchHandler.Priority priority, RaycastHit hit)
    {
        FingerId = fingerId;
        Priority = priority;
        ColliderTransform = hit.collider.transform;
        Distance = hit.distance;
    }

    public sTouchHit(int fingerId, TouchHandler.Priority priority, Collider2D collider, Camera camera)
    {
        FingerId = fingerId;
        Priority = priority;
        ColliderTransform = collider.transform;
        Distance = Vector3.Dot(collider.transform.position - camera.transform.position, camera.transform.forward);
    }

    public int CompareTo(sTouchHit other)
    {
        int byPriority = other.Priority.CompareTo(Priority);
        return byPriority != 0 ? byPriority : Distance.CompareTo(other.Distance);
    }
}
