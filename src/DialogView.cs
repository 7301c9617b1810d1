/*
 * Fills a dialog's title, message and button TextMeshes from the parameter dictionary passed when
 * the view loads. Awake blanks every assigned field first. OnViewLoaded then reads the MESSAGE,
 * TITLE, YES_BUTTON and NO_BUTTON strings and, when IS_LOCALIZED is true, looks each non-empty one
 * up through LocalizationManager before writing it. A dialog with only a title or only a message
 * shows that text in the single-message field.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogView : View
{
    [SerializeField]
    protected TextMesh m_Title;

    [SerializeField]
    protected TextMesh m_Message;

    [SerializeField]
    protected TextMesh m_SingleMessage;

    [SerializeField]
    protected TextMesh m_YesButton;

    [SerializeField]
    protected TextMesh m_NoButton;

    /// <summary>
    /// Only a boxed bool counts as the flag. A value of another type, such as the string "true",
    /// leaves the texts unlocalized.
    /// </summary>
    private const string ISLOCALIZED_KEY = "IS_LOCALIZED";

    protected override void Awake()
    {
        base.Awake();

        ClearText(m_Title);
        ClearText(m_Message);
        ClearText(m_SingleMessage);

        ClearText(m_YesButton);
        ClearText(m_NoButton);
    }

    /// <summary>
    /// parameters must not be null, since ContainsKey is called on it directly.
    /// </summary>
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        bool isLocalized = false;

        if (parameters.ContainsKey(ISLOCALIZED_KEY) &&
            parameters[ISLOCALIZED_KEY] is bool)
        {
            isLocalized = (bool)parameters[ISLOCALIZED_KEY];
        }

        var message = GetText(parameters, "MESSAGE");
        var title = GetText(parameters, "TITLE");

        if (isLocalized)
        {
            if (!string.IsNullOrEmpty(message))
            {
                message = GetLocalizedString(message);
            }

            if (!string.IsNullOrEmpty(title))
            {
                title = GetLocalizedString(title);
            }
        }

        // True when exactly one of the two is present. For example, message "Saved" with no title
        // shows "Saved" in m_SingleMessage, while both present or both empty use the two separate
        // fields.
        if (string.IsNullOrEmpty(message) != string.IsNullOrEmpty(title))
        {
            SetText(m_SingleMessage, !string.IsNullOrEmpty(message) ? message : title);
        }
        else
        {
            SetText(m_Title, title);
            SetText(m_Message, message);
        }

        var yesButtonText = GetText(parameters, "YES_BUTTON");
        var noButtonText = GetText(parameters, "NO_BUTTON");

        if (isLocalized)
        {
            if (!string.IsNullOrEmpty(yesButtonText))
            {
                yesButtonText = GetLocalizedString(yesButtonText);
            }

            if (!string.IsNullOrEmpty(noButtonText))
            {
                noButtonText = GetLocalizedString(noButtonText);
            }
        }


        SetText(m_YesButton, yesButtonText);
        SetText(m_NoButton, noButtonText);
    }

    protected virtual string GetText(Dictionary<string, object> parameters, string key)
    {
        string text = string.Empty;

        if (parameters.ContainsKey(key) && parameters[key] is string)
        {
            // Turns the two characters backslash and n into a real line break, so a value written
            // as "Line1\nLine2" on one line still shows two lines.
            text = ((string)parameters[key]).Replace("\\n", "\n");
        }

        return text;
    }

    protected virtual void SetText(TextMesh textMesh, string text)
    {
        // Empty text leaves the field's current content, which after Awake is blank.
        if (textMesh != null && !string.IsNullOrEmpty(text))
        {
            textMesh.text = text;
        }
    }

    private void ClearText(TextMesh textMesh)
    {
        if (textMesh != null)
        {
            textMesh.text = string.Empty;
        }
    }

    private string GetLocalizedString(string stringKey)
    {
        // Falls back to the key itself when the lookup returns null or empty, so a missing entry
        // shows the raw key.
        var result = LocalizationManager.Instance.GetLocalizedString(stringKey);

        return !string.IsNullOrEmpty(result) ? result : stringKey;
    }
}
