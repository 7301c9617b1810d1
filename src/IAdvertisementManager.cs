/*
 * Declares a panel flag enum in which Both equals 3, plus parameterless callback delegates and one
 * delegate taking any number of strings.
 */
using UnityEngine;


public enum PanlType
{
    NONE = 0,
    Method_OnPanl = 1,
    Quit_OnPanl = 2,
    Both = (Method_OnPanl | Quit_OnPanl)
}

public delegate void OnClosedDelegate();

public delegate void OnPageLoadedDelegate();

public delegate void OnErrorReceivedDelegate();

public delegate void OnTimeoutDelegate();

public delegate void OnCommandReceived(params string[] args);
