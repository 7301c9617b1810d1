/*
 * On Start, shows the landscape or portrait warning panel by comparing screen width to height,
 * then deactivates its own object after 2.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Warning : MonoBehaviour {
    public GameObject warningLand;
    public GameObject warningPort;
    public Text ruanzhu_text;
    public Text gongsi_text;
	// Use this for initialization
	void Start () {
        // Equal width and height count as portrait.
        if (Screen.width > Screen.height)
        {
            warningLand.SetActive(true);
            warningPort.SetActive(false);
        }
        else
        {
            warningLand.SetActive(false);
            warningPort.SetActive(true);
        }
        StartCoroutine(delayHide());
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator delayHide()
    {
        // WaitForSeconds uses scaled time, so while Time.timeScale is 0 the warning stays up.
        yield return new WaitForSeconds(2.5f);
        this.gameObject.SetActive(false);
    }
}
