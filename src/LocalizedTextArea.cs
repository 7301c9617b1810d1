/*
 * Text area whose default text is looked up by localizedKey and refreshed on each locale change.
 */
using UnityEngine;

public class LocalizedTextArea : TextArea
{
	public string localizedKey = "";

	protected override void Start()
	{
		base.Start();
		LocalizationManager.Instance.LocaleChanged += Refresh;
	}

	protected virtual void OnDestroy()
	{
		LocalizationManager.Instance.LocaleChanged -= Refresh;
	}

	protected override void LoadDefaultText()
	{
		m_Text = LocalizationManager.Instance.GetLocalizedString(localizedKey);
		// Only an empty or null lookup result falls back to the base default text.
		if(string.IsNullOrEmpty(m_Text))
		{
			base.LoadDefaultText();

			Debug.Log("LocalizedTextArea, LoadDefaultText: " + name + ", invalid key (" + localizedKey + "), using default text string: " + defaultText);
		}
	}
}
