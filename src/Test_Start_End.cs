/*
 * Both handlers are empty, so attaching this component has no effect.
 */
using UnityEngine;

public class Test_Start_End : MonoBehaviour {

	void OnEnable () {
    }
	
	void OnDisable () {
    }
}
