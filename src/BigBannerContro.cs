/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class BigBannerContro : MonoBehaviour
{
	void Start ()
    {

    }
	
	void Update ()
    {
	
	}
}
