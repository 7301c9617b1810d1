/*
 * Forwards app pause, resume and quit to Umeng Analytics from an object kept across scene loads.
 */
using UnityEngine;
using Umeng;
public class UmengAndroidLifeCycleCallBack: MonoBehaviour {
    void Awake(){
        DontDestroyOnLoad(gameObject);
    }
    void OnApplicationPause (bool isPause)
    {
        if (isPause) {
            Analytics.onPause();
        } else {
            Analytics.onResume();
        }
    }

    void OnApplicationQuit(){
        Analytics.onKillProcess();
    }
}
