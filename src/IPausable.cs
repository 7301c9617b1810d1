/*
 * Pair of pause and resume hooks, with no arguments or results.
 */
using UnityEngine;

public interface IPausable {
    void OnPause();
    void OnResume();
}
