/*
 * Registers its own panel with the EscpaceQuit router at Start, under panlType. The router invokes
 * ExecuteAction when Escape is pressed while this panel is active.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

/// <summary>
/// 往该组件的★Method_OnPanl★列表中，拖入你游戏中应弹出的面板，执行的操作由面板的● AddPanlToEscpaceQuit ●组件内设定
/// </summary>
public class AddPanlToEscpaceQuit : MonoBehaviour
{
    [Header("当面板激活时 按下返回键 执行的操作")]
    public PanlType panlType = PanlType.Method_OnPanl;
    [SerializeField]
	public Event ExecuteAction = new Event();
	[Serializable] public class Event : UnityEvent {}

    void Start()
    {
        EscpaceQuit.Instace.AddPanl(panlType,this.gameObject);
    }
}
