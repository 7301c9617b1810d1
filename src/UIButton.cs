using UnityEngine;

/// <summary>
/// Takes no arguments, so a handler cannot tell which button invoked it unless it captures that
/// itself.
/// </summary>
public delegate void UIButtonResponse();
