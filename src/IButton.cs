/*
 * Button contract: the press returns a bool, then up, fire or cancel.
 */
using UnityEngine;

public interface IButton
{
    bool OnButtonDown();

    void OnButtonUp();

    void OnButtonFire();

    void OnButtonCancel();
}
