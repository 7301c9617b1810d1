/*
 * On enable, sets normal time, mutes all audio and shows the large native ad. Nothing here undoes
 * this on disable.
 */
using UnityEngine;

public class Native_Start : MonoBehaviour
{
    void OnEnable()
    {
        Time.timeScale = 1;
        AudioListener.volume = 0;
        CytarenSdk.Instance.ShowBigNativeBottom();
        Debug.Log(string.Format("<color=green>{0}</color>", "CytarenSdk_ShowBigNativeBottom"));
    }

}
