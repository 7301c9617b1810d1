using UnityEngine;

/// <summary>
/// Moves the sticker game's creation between the stage and the creation data, and shows its
/// background.
/// </summary>
public class StickerGameManager : SingletonComponent<StickerGameManager>
{
    [SerializeField]
    private Renderer m_Background;

    /// <summary>
    /// Takes the stickers on the stage into the creation data.
    /// </summary>
    public void SaveScene()
    {
        StickerGameCreationData.Stickers.Clear();
        foreach (GameObject sticker in StickerOnStageManager.Instance.Stickers)
        {
            StickerGameCreationData.Stickers.Add(new StickerGameCreationData.StickerData
            {
                Name = sticker.name,
                Position = sticker.transform.position,
                Rotation = sticker.transform.localEulerAngles.z,
                Scale = sticker.transform.localScale.x
            });
        }
    }

    /// <summary>
    /// Places the creation data's stickers on the stage and shows its background.
    /// </summary>
    public void LoadScene()
    {
        foreach (StickerGameCreationData.StickerData sticker in StickerGameCreationData.Stickers)
        {
            StickerOnStageManager.Instance.AddSticker(sticker.Name, sticker.Position, sticker.Rotation, sticker.Scale);
        }
        LoadBackground();
    }

    /// <summary>
    /// Shows the creation's background, or the scene's own when it has none.
    /// </summary>
    public void LoadBackground()
    {
        if (m_Background != null)
        {
            m_Background.material.mainTexture = StickerGameCreationData.BackgroundTexture;
        }
    }
}
