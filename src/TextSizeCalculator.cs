/*
 * Measures the rendered size of TextMesh text by putting single characters into the mesh and
 * reading the renderer bounds. Widths are cached per character in a hashtable, which is seeded
 * with space and 'a' at construction and on each Reset. GetTextWidth resets first, so the cache
 * lasts for only one call. The mesh text changes while measuring and is put back afterwards.
 */
using UnityEngine;
using System.Collections;

public class TextSizeCalculator
{
	private TextMesh m_TextMesh;
	private Renderer m_Renderer;
	private Hashtable m_CharacterDict;

	public TextSizeCalculator (TextMesh tm)
	{
		m_TextMesh = tm;
		m_Renderer = m_TextMesh.GetComponent<Renderer>();
		m_CharacterDict = new Hashtable();
		MeasureSpace();
	}
	
	public float Width
	{
		get
		{
			return GetTextWidth(m_TextMesh.text);
		}
	}
	
	/// <summary>
	/// Height is read straight from the renderer bounds of the current text, across all its lines.
	/// </summary>
	public float Height
	{
		get
		{
			return m_Renderer.bounds.size.y;
		}
	}

    public void Reset()
    {
        m_CharacterDict.Clear();
        MeasureSpace();
    }

	
	public float GetTextWidth(string text)
    {
        Reset();
        char[] chars = text.ToCharArray();
        
        float maxWidth = 0.0f;
        float width = 0.0f;
        string originalMeshText = m_TextMesh.text;
        foreach (char c in chars)
        {
            // Each newline ends a line, and the result is the widest line. For example, "ab\nabc"
            // returns the width of abc.
            if (c == '\n')
            {
                if (width > maxWidth)
                {
                    maxWidth = width;
                }
                width = 0;
            }
            else if (m_CharacterDict.ContainsKey(c))
            {
                width += (float)m_CharacterDict[c];
            }
            else
            {
                m_TextMesh.text = string.Empty + c;

                // If the object is inactive in the hierarchy and its bounds are empty, it is
                // detached from its parent before the width is read. It is reattached right after.
                Transform originalParent = m_Renderer.gameObject.transform.parent;
                if (!m_Renderer.gameObject.activeInHierarchy)
                {
                    if (m_Renderer.bounds.size.x == 0)
                    {
                        if (m_Renderer.bounds.size.y == 0)
                        {
                            m_Renderer.gameObject.transform.parent = null;
                            if (m_Renderer.gameObject.activeSelf == false)
                            {
                                Debug.LogWarning("The renderer: " + m_Renderer.gameObject.name  + " is deactivated so bounds were unable to be calculated for text width calculations.");
                            }
                        }
                    }
                }
                float characterWidth = m_Renderer.bounds.size.x;

                m_Renderer.gameObject.transform.parent = originalParent;
                
                if (!m_CharacterDict.ContainsKey(c))
                {
                    m_CharacterDict.Add(c, characterWidth);
                }
                width += characterWidth;
            }
        }
        if (width > maxWidth)
        {
            maxWidth = width;
        }
        
        m_TextMesh.text = originalMeshText;

        return maxWidth;
    }

    private void MeasureSpace()
    {
        string old = m_TextMesh.text;
        m_TextMesh.text = "a";
        float widthOfA = m_Renderer.bounds.size.x;
        m_TextMesh.text = "a a";
        // A space alone has no visible bounds, so its width is derived as the width of "a a" minus
        // two widths of 'a'. Example: 'a' at 0.5 and "a a" at 1.3 give a space of 0.3.
        float widthOfSpace = m_Renderer.bounds.size.x - 2 * widthOfA;
        m_CharacterDict.Add(' ', widthOfSpace);
        m_CharacterDict.Add('a', widthOfA);
        m_TextMesh.text = old;
    }
}
