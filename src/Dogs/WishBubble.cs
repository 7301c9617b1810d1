using UnityEngine;

/// <summary>
/// The bubble over a dog that shows its wish: the wished item's picture ("UI/Wishes/&lt;item&gt;").
/// It shows after a short delay if asked, stays for the configured time unless always visible,
/// and tells its observers (the dog) when it hides.
/// </summary>
public class WishBubble : Subject
{
	private const float DISPLAY_DELAY = 0.5f;
	private const string WISH_SPRITES_PATH = "UI/Wishes/";

	public GameObject m_Bubble;
	public SpriteRenderer m_Icon;

	private bool m_HasWish;
	private bool m_IsAlwaysVisible;
	private float m_DelayTime = -1f;
	private float m_VisibleTime;

	public bool IsDisplayed
	{
		get { return m_Bubble.activeSelf; }
	}

	private void Awake()
	{
		m_Bubble.SetActive(false);
	}

	private void Update()
	{
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}
		if (m_DelayTime >= 0f)
		{
			m_DelayTime -= Time.deltaTime;
			if (m_DelayTime < 0f)
			{
				m_Bubble.SetActive(true);
			}
		}
		else if (IsDisplayed && !m_IsAlwaysVisible)
		{
			m_VisibleTime -= Time.deltaTime;
			if (m_VisibleTime <= 0f)
			{
				HideWishBubble();
			}
		}
	}

	/// <summary>
	/// A null activity means no wish, which hides the bubble.
	/// </summary>
	public void SetWish(PuppyPalaceEnums.eDog dogType, PuppyPalaceEnums.eActivity? wishActivity, object wishValue)
	{
		m_HasWish = wishActivity != null;
		m_Icon.sprite = m_HasWish ? Resources.Load<Sprite>(WISH_SPRITES_PATH + wishValue) : null;
		if (!m_HasWish)
		{
			HideWishBubble();
		}
	}

	public void DisplayWishBubble(bool withDelay)
	{
		DisplayWishBubble(false, withDelay);
	}

	/// <summary>
	/// Shows the wish, if the dog has one, for the configured time or until hidden.
	/// </summary>
	public void DisplayWishBubble(bool alwaysVisible, bool withDelay)
	{
		if (!m_HasWish)
		{
			return;
		}
		m_IsAlwaysVisible = alwaysVisible;
		m_VisibleTime = ConfigurationManager.Instance.GetFloatValue("Action_WishBubbleTimeOnScreen", 3f);
		m_DelayTime = withDelay ? DISPLAY_DELAY : 0f;
	}

	/// <summary>
	/// Observers hear it when the bubble was shown or about to show.
	/// </summary>
	public void HideWishBubble()
	{
		bool wasDisplayed = IsDisplayed || m_DelayTime >= 0f;
		m_DelayTime = -1f;
		if (wasDisplayed)
		{
			m_Bubble.SetActive(false);
			NotifyObservers();
		}
	}

	/// <summary>
	/// The wish came true: the bubble goes.
	/// </summary>
	public void GrantWish()
	{
		m_HasWish = false;
		HideWishBubble();
	}
}
