using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Theme switcher. OnValidate copies the chosen theme's sprites onto this image and onto the "Yes"
/// and "No" children.
/// </summary>
public class TipPanl : MonoBehaviour
{
    [Header("正在编辑主题库")]
    public bool Editing;

    [Header("主题选择")]
    public ThemeType Theme;
    public enum ThemeType
    {
        A, B, C
    }

    [Header("主题库")]
    public ThemeSpriter[] Themes;

    Image[] Panls = new Image[3];
    void Start()
    {

    }

    void OnValidate()
    {

        // While Editing is set, or the chosen theme is not in the array yet, the copy is skipped
        // so theme arrays can change without being applied.
        if (Editing || Themes.Length <= (int)Theme) { return; }
        Panls[0] = this.GetComponent<Image>();
        Panls[1] = this.transform.Find("Yes").GetComponent<Image>();
        Panls[2] = this.transform.Find("No").GetComponent<Image>();

        // A, B and C map to Themes[0], [1] and [2].
        switch (Theme)
        {
            case ThemeType.A:
                ChangeTheme(Themes[0].Theme);
                break;
            case ThemeType.B:
                ChangeTheme(Themes[1].Theme);
                break;
            case ThemeType.C:
                ChangeTheme(Themes[2].Theme);
                break;

        }
    }

    void ChangeTheme(Sprite[] sprites)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            // Sprite order matches Panls: 0 is the panel, 1 is Yes, 2 is No. A null entry stops
            // the copy there.
            if (sprites[i] == null) { break; }
            Panls[i].sprite = sprites[i];
        }
    }
}




[Serializable]
public class ThemeSpriter
{
    public Sprite[] Theme;

    public Sprite this[int index]
    {
        get
        {
            return Theme[index];
        }
    }

    /// <summary>
    /// Resets to three empty slots, one per target image.
    /// </summary>
    public void CustomArray()
    {
        Theme = new Sprite[3];
    }
}
