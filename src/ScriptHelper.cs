/*
 * Gives the event script a scene component that can pause it. The lazily created singleton
 * registers with ScriptManager under SCRIPT_NAME, so scripted events can call WaitFor by that
 * name. When the delay ends, the coroutine asks ScriptManager for the next event.
 */
using TelraTia.Extensions;
using System.Collections;
using UnityEngine;

public class ScriptHelper : MonoBehaviour
{
	public const string SCRIPT_NAME = "ScriptHelper";

	private StoppableCoroutine m_WaitForCoroutine;

	private static ScriptHelper m_Instance;

	public static bool IsInstanceNull
	{
		get
		{
			return m_Instance == null;
		}
	}

	public static ScriptHelper Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs its Awake at once, and Awake sets m_Instance before
				// the return below.
				new GameObject(SCRIPT_NAME, typeof(ScriptHelper));
			}
			return m_Instance;
		}
	}

	private void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
			ScriptManager.Instance.RegisterListener(SCRIPT_NAME, this);
		}
	}

	private void OnDestroy()
	{
		// Only the registered instance unregisters: a second one never registered.
		if (m_Instance == this && !ScriptManager.IsInstanceNull)
		{
			ScriptManager.Instance.UnregisterListener(SCRIPT_NAME);
		}
		if (m_WaitForCoroutine != null)
		{
			m_WaitForCoroutine.Stop();
			m_WaitForCoroutine = null;
		}
	}

	public void WaitFor(float delay)
	{
		// Stopping any pending wait first means only the latest delay advances the script.
		if (m_WaitForCoroutine != null)
		{
			m_WaitForCoroutine.Stop();
		}
		m_WaitForCoroutine = this.StartStoppableCoroutine(WaitForEnumerator(delay), true);
	}

	public void Block()
	{
	}

	private IEnumerator WaitForEnumerator(float delay)
	{
		yield return new WaitForSeconds(delay);
		ScriptManager.Instance.LoadNextEvent();
	}
}
