/*
 * A base view for text: each UpdateView overload formats its value through the matching
 * overridable FormatData, then writes the result to m_TextMesh. Subclasses change only the
 * formatting.
 */
using UnityEngine;

public abstract class DataInfoTextView : MonoBehaviour
{
    #region Public Members

    public TextMesh m_TextMesh = null;

    #endregion	//	Public Members

    #region Public Functions

    public virtual void UpdateView(int data)
    {
        UpdateText(FormatData(data));
    }

    public virtual void UpdateView(string data)
    {
        UpdateText(FormatData(data));
    }

    public virtual void UpdateView(float data)
    {
        UpdateText(FormatData(data));
    }

    protected virtual string FormatData(int data)
    {
        return data.ToString();
    }

    protected virtual string FormatData(string data)
    {
        return data;
    }

    protected virtual string FormatData(float data)
    {
        // Default ToString follows the current culture, so the decimal separator can vary.
        return data.ToString();
    }

    #endregion	//	Public Functions

    #region Private Functions

    private void UpdateText(string text)
    {        
        // m_TextMesh must be assigned before any UpdateView call.
        m_TextMesh.text = text;
    }

    #endregion	//	Private Functions
}
