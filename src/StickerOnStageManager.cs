using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stickers on the stage of the sticker game: made from their prefabs in Resources
/// "Prefabs/Stickers/&lt;name&gt;", kept in the order they were placed.
/// </summary>
public class StickerOnStageManager : SingletonComponent<StickerOnStageManager>
{
    private const string STICKER_PREFABS_PATH = "Prefabs/Stickers/";

    private readonly List<GameObject> m_Stickers = new List<GameObject>();

    public IList<GameObject> Stickers
    {
        get { return m_Stickers; }
    }

    /// <summary>
    /// Places the named sticker at the position, turned and scaled.
    /// </summary>
    public GameObject AddSticker(string stickerName, Vector3 position, float rotation, float scale)
    {
        GameObject sticker = Instantiate(Resources.Load<GameObject>(STICKER_PREFABS_PATH + stickerName), transform);
        sticker.name = stickerName;
        sticker.transform.position = position;
        sticker.transform.localEulerAngles = new Vector3(0f, 0f, rotation);
        sticker.transform.localScale = Vector3.one * scale;
        m_Stickers.Add(sticker);
        return sticker;
    }

    public void RemoveAllStickers()
    {
        foreach (GameObject sticker in m_Stickers)
        {
            Destroy(sticker);
        }
        m_Stickers.Clear();
    }
}
