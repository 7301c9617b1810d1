using UnityEngine;

/// <summary>
/// The root of the prefab that holds an activity's tray items (ItemContainers, each with its
/// ScrollDataItem), laid out as the tray shows them.
/// </summary>
public class ScrollData : MonoBehaviour
{
}
