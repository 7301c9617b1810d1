/*
 * Tap callback that gets a copy of the TouchEvent struct and returns a bool.
 */
using UnityEngine;

public interface ITappable
{
    bool OnTapped(TouchEvent evt);
}
