using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The creation being made in the sticker game (its background and stickers), and the saved
/// creations: a fixed number of slots in the save data, each a JSON text.
/// </summary>
public static class StickerGameCreationData
{
    private const int CREATION_SLOT_COUNT = 3;
    private const string CREATION_SLOT_KEY = "StickerCreationSlot";

    /// <summary>
    /// The backgrounds' folder in Resources. A creation keeps its background's name there, without
    /// the suffix of a copy.
    /// </summary>
    private const string BACKGROUNDS_PATH = "Stickers/Backgrounds/";
    private const string CLONE_SUFFIX = "(Clone)";

    /// <summary>
    /// One sticker of a creation.
    /// </summary>
    public class StickerData
    {
        public string Name;
        public Vector3 Position;
        public float Rotation;
        public float Scale;
    }

    private static readonly List<StickerData> m_Stickers = new List<StickerData>();

    public static Texture2D BackgroundTexture { get; set; }

    public static List<StickerData> Stickers
    {
        get { return m_Stickers; }
    }

    public static void Clear()
    {
        BackgroundTexture = null;
        m_Stickers.Clear();
    }

    /// <summary>
    /// Saves the creation in the first empty slot; when all are taken, in the last one if
    /// overwriteLastWhenFull is set. Returns false when nothing was saved.
    /// </summary>
    public static bool SaveDataInFirstEmptyCreationSlot(bool overwriteLastWhenFull)
    {
        int slot = 0;
        while (slot < CREATION_SLOT_COUNT && SaveManager.Instance.Load(CREATION_SLOT_KEY + slot, string.Empty) != string.Empty)
        {
            slot++;
        }
        if (slot == CREATION_SLOT_COUNT)
        {
            if (!overwriteLastWhenFull)
            {
                return false;
            }
            slot--;
        }
        var stickers = new ArrayList();
        foreach (StickerData sticker in m_Stickers)
        {
            stickers.Add(new Hashtable { { "Name", sticker.Name }, { "X", sticker.Position.x }, { "Y", sticker.Position.y }, { "Z", sticker.Position.z }, { "Rotation", sticker.Rotation }, { "Scale", sticker.Scale } });
        }
        var creation = new Hashtable { { "Background", BackgroundTexture != null ? BackgroundTexture.name.Replace(CLONE_SUFFIX, string.Empty) : string.Empty }, { "Stickers", stickers } };
        SaveManager.Instance.Save(CREATION_SLOT_KEY + slot, BudgeJson.jsonEncode(creation));
        return true;
    }

    /// <summary>
    /// Makes the creation of the last slot that holds one the current creation.
    /// </summary>
    public static void LoadDataFromLastCreationSlot()
    {
        for (int slot = CREATION_SLOT_COUNT - 1; slot >= 0; slot--)
        {
            var creation = BudgeJson.jsonDecode(SaveManager.Instance.Load(CREATION_SLOT_KEY + slot, string.Empty)) as Hashtable;
            if (creation != null)
            {
                Clear();
                string background = (string)creation["Background"];
                BackgroundTexture = string.IsNullOrEmpty(background) ? null : Resources.Load<Texture2D>(BACKGROUNDS_PATH + background);
                foreach (Hashtable sticker in (ArrayList)creation["Stickers"])
                {
                    m_Stickers.Add(new StickerData
                    {
                        Name = (string)sticker["Name"],
                        Position = new Vector3((float)(double)sticker["X"], (float)(double)sticker["Y"], (float)(double)sticker["Z"]),
                        Rotation = (float)(double)sticker["Rotation"],
                        Scale = (float)(double)sticker["Scale"]
                    });
                }
                return;
            }
        }
    }
}
