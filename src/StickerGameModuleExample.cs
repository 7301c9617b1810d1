/*
 * Drives a sticker scene from UI buttons by calling the StickerGameManager and
 * StickerOnStageManager singletons and the static StickerGameCreationData store. Start loads the
 * last saved creation. Button presses save, reload, clear or swap the background. OnDestroy
 * empties the static data and the texture list.
 */
using System.Collections.Generic;
using UnityEngine;

public class StickerGameModuleExample : Observer
{
    public enum ButtonId
    {
        SaveStickers,
        LoadStickers,
        DeleteStickers,
        ChooseTexture,
    }
    public List<Texture2D> m_Textures = new List<Texture2D>();
    protected override void Start()
    {
        base.Start();

        LoadScene();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_Textures.Clear();
        m_Textures = null;
        StickerGameCreationData.Clear();
    }
    public override void OnNotify(ISubject aSubject, System.Object aArgs)
    {
        // Only a press in the ButtonFire state acts. The button's integer ID is matched against
        // ButtonId values, and unmatched IDs are ignored.
        if (aSubject is UIButton && aArgs is ButtonComponent.ButtonState)
        {
            ButtonComponent.ButtonState state = (ButtonComponent.ButtonState)aArgs;
            if (state == ButtonComponent.ButtonState.ButtonFire)
            {
                UIButton button = aSubject as UIButton;
                switch (button.m_UIButtonID)
                {
                    case (int)ButtonId.SaveStickers:
                        SaveScene();
                        break;
                    case (int)ButtonId.LoadStickers:
                        LoadScene();
                        break;
                    case (int)ButtonId.DeleteStickers:
                        ClearScene();
                        break;
                    case (int)ButtonId.ChooseTexture:
                        ChooseTexture();
                        break;
                }
            }
        }
    }
    void SaveScene()
    {
        StickerGameManager.Instance.SaveScene();
        StickerGameCreationData.SaveDataInFirstEmptyCreationSlot(true);
    }
    void LoadScene()
    {
        // Clearing first removes stickers already on stage before the last slot's data is applied.
        ClearScene();
        StickerGameCreationData.LoadDataFromLastCreationSlot();
        StickerGameManager.Instance.LoadScene();
    }
    void ClearScene()
    {
        StickerGameCreationData.Clear();
        StickerOnStageManager.Instance.RemoveAllStickers();
        StickerGameManager.Instance.LoadBackground();
    }
    void ChooseTexture()
    {
        // An empty texture list makes this a no-op.
        if (m_Textures.Count > 0)
        {
            // Random.Range with int arguments excludes the upper bound, so three textures give
            // index 0, 1 or 2; the chosen texture passes through Instantiate before storage.
            StickerGameCreationData.BackgroundTexture = Instantiate(m_Textures[Random.Range(0, m_Textures.Count)]);
            StickerGameManager.Instance.LoadBackground();
        }
    }
}
