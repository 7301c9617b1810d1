/*
 * Routes the Escape key, which Unity also reports for the Android back key, to registered panels.
 * Panels join through AddPanl from their AddPanlToEscpaceQuit component. On a press, each active
 * panel in Method_OnPanl runs its ExecuteAction, and each active panel in Quit_OnPanl triggers the
 * SDK quit call. After any panel reacts, isShow blocks further presses for half a second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 往该组件的★Method_OnPanl★列表中，拖入你游戏中应弹出的面板，执行的操作由面板的● AddPanlToEscpaceQuit ●组件内设定
/// </summary>
public class EscpaceQuit : MonoBehaviour
{
    public static EscpaceQuit Instace;
    /// <summary>
    /// Set when a panel has reacted. Presses are ignored until Chang_isShow clears it 0.5 seconds
    /// later.
    /// </summary>
    bool isShow;

    [HideInInspector]
    public List<GameObject> Method_OnPanl = new List<GameObject>();
    public List<GameObject> Quit_OnPanl = new List<GameObject>();
    void Awake()
    {
        // A copy in a scene loaded again leaves the kept router alone.
        if (Instace != null && Instace != this) { DestroyImmediate(gameObject); return; }
        Instace = this;
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !isShow)
        {
            // Panels destroyed with their scene leave the lists.
            Method_OnPanl.RemoveAll(item => item == null);
            Quit_OnPanl.RemoveAll(item => item == null);
            // Every active panel reacts to the same press, not only the first. A panel registered
            // as Both runs its action and also the quit call.
            foreach (var item in Method_OnPanl)
            {
                if (item.activeSelf)
                {
                    isShow = true;
                    item.GetComponent<AddPanlToEscpaceQuit>().ExecuteAction.Invoke();
                    // Each reacting panel schedules its own reset, and the first one that comes
                    // due clears the flag.
                    Invoke("Chang_isShow",0.5f);
                }
            }
            foreach (var item in Quit_OnPanl)
            {
                if (item.activeSelf)
                {
                    isShow = true;
                    CytarenSdk.Instance.OnQuitGame();
                    Debug.Log(string.Format("<color=green>{0}</color>", "CytarenSdk退出游戏"));
                    Invoke("Chang_isShow",0.5f);
                }
            }
            
        }
    }
    void Chang_isShow()
    {
        isShow=false;
    }

    /// <summary>
    /// Registrations are not checked for duplicates, so a panel added twice reacts twice on one
    /// press. NONE adds nothing.
    /// </summary>
    public void AddPanl(PanlType panlType,GameObject gameObject)
    {
        switch (panlType)
        {
            case PanlType.NONE:
                break;
            case PanlType.Method_OnPanl:
                Method_OnPanl.Add(gameObject);
                break;
            case PanlType.Quit_OnPanl:
                Quit_OnPanl.Add(gameObject);
                break;
            case PanlType.Both:
                Method_OnPanl.Add(gameObject);
                Quit_OnPanl.Add(gameObject);
                break;
        }
    }
}
