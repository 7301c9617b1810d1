using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts an activity's items in its scrolling list and turns touches on them into the activity's
/// calls: a sticker dragged out of the list is dropped, a touch that ends on the sticker it began
/// on is a tap. A dragged sticker follows the finger until the list scrolls under it; from then
/// on that touch neither taps nor drops.
/// </summary>
public class BaseItemController : MonoBehaviour, IObserver
{
	public ScrollableView m_ScrollView;

	protected ActivityView m_View;
	protected List<ItemContainer> m_Items = new List<ItemContainer>();

	private GameObject m_ScrollData;
	private bool m_IsScrollTouched;
	private ItemContainer m_DraggedItem;
	private Vector3 m_DraggedItemPosition;

	/// <summary>
	/// True once the list has scrolled under the current finger.
	/// </summary>
	public bool IsItemControllerMoved { get; private set; }

	protected virtual void Start()
	{
		m_ScrollView.RegisterObserver(this);
	}

	protected virtual void Update()
	{
		if (m_DraggedItem != null && !IsItemControllerMoved)
		{
			Vector3 touched = m_DraggedItem.CurrentTouchedPosition;
			Transform dragged = m_DraggedItem.Item.transform;
			dragged.position = new Vector3(touched.x, touched.y, dragged.position.z);
		}
	}

	/// <summary>
	/// Fills the list with the items of the scroll data prefab, for the view.
	/// </summary>
	public void Load(ActivityView view, string scrollDataPrefabPath)
	{
		m_View = view;
		Destroy(m_ScrollData);
		m_ScrollData = (GameObject)Instantiate(Resources.Load(scrollDataPrefabPath), m_ScrollView.m_ScrollingObject.transform, false);
		m_Items = new List<ItemContainer>(m_ScrollData.GetComponentsInChildren<ItemContainer>());
		foreach (ItemContainer item in m_Items)
		{
			item.ScrollController = this;
			ScrollItemAssetManager.Instance.ShowLock(item);
		}
		m_ScrollView.Refresh();
	}

	public virtual void OnNotify(ISubject subject, object args)
	{
		if (subject is ScrollableView)
		{
			TouchPhase phase = (TouchPhase)args;
			IsItemControllerMoved = phase == TouchPhase.Began ? false : IsItemControllerMoved || (m_IsScrollTouched && phase == TouchPhase.Moved);
			m_IsScrollTouched = phase != TouchPhase.Ended;
		}
		else if (subject is ItemContainer)
		{
			ItemContainer item = (ItemContainer)subject;
			if (item.TouchState == ItemContainer.TouchStates.TouchStart)
			{
				m_DraggedItem = item;
				m_DraggedItemPosition = item.Item.transform.localPosition;
			}
			else if (item.TouchState == ItemContainer.TouchStates.TouchEnd && item == m_DraggedItem)
			{
				m_DraggedItem = null;
				// Back in its place in the list, wherever the list has scrolled since.
				item.Item.transform.localPosition = m_DraggedItemPosition;
				if (!IsItemControllerMoved && !IsOn(m_ScrollView, item.CurrentTouchedPosition))
				{
					m_View.OnGameTrayUIStickerDropped(item);
				}
				else if (item.TouchSubState == ItemContainer.TouchSubStates.TouchTap && IsOn(item, item.CurrentTouchedPosition))
				{
					m_View.OnGameTrayUIStickerTapped(item);
				}
			}
		}
	}

	protected ItemContainer FindItem(string itemId)
	{
		return m_Items.Find(item => item.m_ItemId == itemId);
	}

	/// <summary>
	/// Is the point over the object's collider, whatever its depth?
	/// </summary>
	private static bool IsOn(Component target, Vector3 position)
	{
		Bounds bounds = target.GetComponent<Collider>().bounds;
		return bounds.Contains(new Vector3(position.x, position.y, bounds.center.z));
	}
}
