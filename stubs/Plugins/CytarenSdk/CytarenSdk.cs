// Stand-in for CytarenSdk, the publisher's channel bridge to the ad networks of the Android stores
// (banners, interstitials, the big native ad, rewarded video, the channel's quit dialog, privacy
// page, "more games" page and toasts). Not served by any registry. There are no ads here: each call
// prints one "[sdk] ..." line. The channel and the no-ads flag come from CytarenSdk.json in the data
// folder, {"channel": "OPPO", "noAds": false}; without the file the channel is NONE and ads are on.
using System;
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>The SDK, on a hidden object kept across scenes and made on first use.</summary>
public class CytarenSdk : MonoBehaviour
{
    /// <summary>How long a rewarded video plays before its reward, in unscaled seconds.</summary>
    private const float VIDEO_SECONDS = 1f;

    private static CytarenSdk s_Instance;

    public static CytarenSdk Instance
    {
        get
        {
            if (s_Instance == null)
            {
                var go = new GameObject("CytarenSdk");
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<CytarenSdk>();
            }
            return s_Instance;
        }
    }

    /// <summary>The ad network of the build: the setting's channel, compared with AdSdkType members by name.</summary>
    public Channel CurrentSdkType
    {
        get { return new Channel(Setting.Load().m_Channel); }
    }

    /// <summary>Whether ads are off (bought or built so): the setting's noAds.</summary>
    public static bool IsNoAds
    {
        get { return Setting.Load().m_NoAds; }
    }

    #region Ads

    public void LoadBigNativeNormal()
    {
        Print("LoadBigNative");
    }

    public void ShowBigNativeBottom()
    {
        Print("ShowBigNative bottom");
    }

    public void CloseBigNative()
    {
        Print("CloseBigNative");
    }

    public void ShowBannerBottom()
    {
        Print("ShowBanner bottom");
    }

    public void ShowBannerTop()
    {
        Print("ShowBanner top");
    }

    public void CloseBanner()
    {
        Print("CloseBanner");
    }

    public void ShowInterstitial()
    {
        Print("ShowInterstitial");
    }

    /// <summary>Pangolin's interstitial that shows after a countdown.</summary>
    public void ShowInterstitialTime()
    {
        Print("ShowInterstitial timed");
    }

    /// <summary>
    /// Plays a rewarded video and gives the reward when it ends, about a second of frames later.
    /// </summary>
    public static void PlayVideo(Action onReward)
    {
        Engine.Print("[sdk] PlayVideo");
        Instance.StartCoroutine(Instance.PlayingVideo(onReward));
    }

    private IEnumerator PlayingVideo(Action onReward)
    {
        yield return new WaitForSecondsRealtime(VIDEO_SECONDS);
        Engine.Print("[sdk] PlayVideo ended: reward");
        onReward();
    }

    #endregion
    #region Channel pages

    /// <summary>The channel's quit dialog, answered yes: the game quits.</summary>
    public void OnQuitGame()
    {
        Engine.Print("[sdk] QuitGame");
        Application.Quit();
    }

    /// <summary>Opens the privacy policy page.</summary>
    public void ShowYinSiContents()
    {
        Engine.Print("[sdk] ShowPrivacy");
    }

    /// <summary>Opens the channel's "more games" page.</summary>
    public static void JumpLeisureSubject()
    {
        Engine.Print("[sdk] MoreGames");
    }

    public static void showToast(string text)
    {
        Engine.Print("[sdk] toast " + text);
    }

    #endregion

    /// <summary>Prints an ad call, noting when no-ads keeps it from showing.</summary>
    private static void Print(string call)
    {
        Engine.Print("[sdk] " + call + (IsNoAds ? ": no ads" : ""));
    }

    /// <summary>
    /// The channel name. It compares equal to the ad network enum member of the same name (the game
    /// declares that enum in its own assembly, which this one cannot see).
    /// </summary>
    public struct Channel
    {
        private readonly string m_Name;

        public Channel(string name)
        {
            m_Name = name;
        }

        public static bool operator ==(Channel channel, Enum sdkType)
        {
            return string.Equals(channel.m_Name, sdkType.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        public static bool operator !=(Channel channel, Enum sdkType)
        {
            return !(channel == sdkType);
        }

        public override bool Equals(object obj)
        {
            return obj is Channel other && string.Equals(m_Name, other.m_Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return m_Name.ToUpperInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return m_Name;
        }
    }

    /// <summary>CytarenSdk.json in the data folder, read at each question so a change shows at once.</summary>
    private class Setting
    {
        [JsonProperty("channel")]
        public string m_Channel = "NONE";

        [JsonProperty("noAds")]
        public bool m_NoAds = false;

        public static Setting Load()
        {
            string file = Path.Combine(Application.persistentDataPath, "CytarenSdk.json");
            Setting setting = File.Exists(file) ? JsonConvert.DeserializeObject<Setting>(File.ReadAllText(file)) : null;
            setting = setting ?? new Setting();
            setting.m_Channel = string.IsNullOrEmpty(setting.m_Channel) ? "NONE" : setting.m_Channel;
            return setting;
        }
    }
}
