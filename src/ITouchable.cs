/*
 * Touch callbacks; UIButton's began returns false while it is disabled.
 */
using UnityEngine;

public interface ITouchable
{
    bool OnTouchBegan(TouchEvent evt);

    void OnTouchMoved(TouchEvent evt);

    void OnTouchEnded(TouchEvent evt);
}
