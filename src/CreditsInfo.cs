/// <summary>
/// Holds one credits entry: either text with its type, or an image index tagged with the Image
/// type.
/// </summary>
public struct CreditsInfo
{
  public string m_Text;
  public int m_ImageIndex;
  public UnityEngine.Vector3 m_ImageScale;
  public Credits.TextType m_TextType;

  public void AddText(string aText, Credits.TextType aTextType)
  {
    this.m_Text = aText;
    this.m_TextType = aTextType;
  }

  /// <summary>
  /// Leaves m_Text unchanged; only the index and type are set.
  /// </summary>
  public void AddImage(int aImageIndex)
  {
    this.m_ImageIndex = aImageIndex;
    this.m_TextType = Credits.TextType.Image;
  }
}
