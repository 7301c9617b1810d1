using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The navigation of the activities: the tray of the activity's items, which slides open and
/// closed, the home button, the tray button and a button per activity (its m_UIButtonID is the
/// eActivity) that takes the current dog there. The wished item can pulse.
/// </summary>
public class GameTrayUI : BaseItemController
{
	private const string HOME_ACTION = "GO_TO_MAIN_MENU";
	private const string TRAY_ACTION = "TOGGLE_TRAY";
	private const float PULSE_SPEED = 6f;
	private const float PULSE_SIZE = 0.1f;

	public Transform m_Tray;
	public Vector3 m_OpenedPosition;
	public Vector3 m_ClosedPosition;
	public UIButton m_HomeButton;
	public UIButton m_TrayButton;
	public UIButton[] m_ActivityButtons;

	private string m_PulsingItemId;

	public event Action m_OnTrayOpenEvent;
	public event Action m_OnTrayCloseEvent;

	public bool IsOpened { get; private set; }

	protected override void Start()
	{
		base.Start();
		m_HomeButton.RegisterObserver(this);
		m_TrayButton.RegisterObserver(this);
		foreach (UIButton button in m_ActivityButtons)
		{
			button.RegisterObserver(this);
		}
	}

	protected override void Update()
	{
		base.Update();
		foreach (ItemContainer item in m_Items)
		{
			float pulse = item.m_ItemId == m_PulsingItemId ? PULSE_SIZE * Mathf.Sin(Time.time * PULSE_SPEED) : 0f;
			item.transform.localScale = Vector3.one * (1f + pulse);
		}
	}

	/// <summary>
	/// Shows the activity's items in the tray, opened or closed; nothing pulses.
	/// </summary>
	public void Load(ActivityView view, string scrollDataPrefabPath, bool trayClosed)
	{
		Load(view, scrollDataPrefabPath);
		m_PulsingItemId = null;
		SetOpened(!trayClosed);
	}

	public void SetOpened(bool isOpened)
	{
		IsOpened = isOpened;
		m_Tray.localPosition = isOpened ? m_OpenedPosition : m_ClosedPosition;
		Action trayEvent = isOpened ? m_OnTrayOpenEvent : m_OnTrayCloseEvent;
		if (trayEvent != null)
		{
			trayEvent();
		}
	}

	/// <summary>
	/// The item pulses until another one does; null stops the pulsing.
	/// </summary>
	public void PulseItem(string itemId)
	{
		m_PulsingItemId = itemId;
	}

	/// <summary>
	/// Scrolls a list longer than the tray so that the item is at its top, as far as the list goes.
	/// </summary>
	public void SetTopItem(string itemId)
	{
		ItemContainer item = FindItem(itemId);
		Bounds view = m_ScrollView.GetComponent<Collider>().bounds;
		Bounds list = m_ScrollView.m_ScrollingObject.GetComponent<Collider>().bounds;
		if (item != null && list.size.y > view.size.y)
		{
			float shift = Mathf.Clamp(view.max.y - item.GetComponent<Collider>().bounds.max.y, view.max.y - list.max.y, view.min.y - list.min.y);
			m_ScrollView.m_ScrollingObject.transform.position += new Vector3(0f, shift, 0f);
		}
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		UIButton button = subject as UIButton;
		if (button == null || !button.IsFired(subject, args))
		{
			return;
		}
		if (button == m_HomeButton || button == m_TrayButton)
		{
			FlowManager.Instance.TriggerAction(button == m_HomeButton ? HOME_ACTION : TRAY_ACTION, null, null, LoadSceneMode.Additive);
		}
		else
		{
			MainMenuView.GoToActivityWithDog((PuppyPalaceEnums.eActivity)button.m_UIButtonID, PersistantObjetManager.Instance.CurrentDog.DogType, !IsOpened, false);
		}
	}
}
