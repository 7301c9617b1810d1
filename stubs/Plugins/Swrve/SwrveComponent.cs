// Stand-in for the Swrve SDK (analytics, A/B resources and in-app messages). Not served by any
// registry. Its A/B resources are read from SwrveResources.json in the data folder, an object of
// resource uids, each an object of attribute names and values. An in-app message shows and is
// dismissed when the host says (`swrve show`, `swrve dismiss`).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>The scene object that holds the SDK; made on first use.</summary>
public class SwrveComponent : MonoBehaviour
{
    private static SwrveComponent s_Instance;

    public SwrveSDK SDK = new SwrveSDK();

    public static SwrveComponent Instance
    {
        get
        {
            if (s_Instance == null)
            {
                var go = new GameObject("SwrveComponent");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<SwrveComponent>();
            }
            return s_Instance;
        }
    }

    private void Update()
    {
        SDK.UpdateMessage();
    }
}

/// <summary>The SDK: initialised at once, with the resources of the data folder. Each event prints a line.</summary>
public class SwrveSDK
{
    public bool Initialised = true;
    public Swrve.ResourceManager.SwrveResourceManager ResourceManager = new Swrve.ResourceManager.SwrveResourceManager();

    /// <summary>Told when an in-app message shows, each frame while it shows, and when it is dismissed.</summary>
    public Swrve.Messaging.ISwrveMessageListener GlobalMessageListener;

    private Swrve.Messaging.SwrveMessageFormat m_Message;

    /// <summary>Shows an in-app message over the game, unless one shows already.</summary>
    public void ShowMessage()
    {
        if (m_Message != null)
        {
            return;
        }
        m_Message = new Swrve.Messaging.SwrveMessageFormat();
        Engine.Print("[swrve] message shown");
        GlobalMessageListener?.OnShow(m_Message);
    }

    /// <summary>The player closes the message.</summary>
    public void DismissMessage()
    {
        if (m_Message == null)
        {
            return;
        }
        var message = m_Message;
        m_Message = null;
        Engine.Print("[swrve] message dismissed");
        GlobalMessageListener?.OnDismiss(message);
    }

    internal void UpdateMessage()
    {
        if (m_Message != null)
        {
            GlobalMessageListener?.OnShowing(m_Message);
        }
    }

    public void UserUpdate(Dictionary<string, string> attributes)
    {
        Engine.Print("[swrve] user" + Describe(attributes));
    }

    public void NamedEvent(string name, Dictionary<string, string> payload = null)
    {
        Engine.Print("[swrve] event " + name + Describe(payload));
    }

    private static string Describe(Dictionary<string, string> values)
    {
        return values == null || values.Count == 0 ? string.Empty : " {" + string.Join(", ", values.Select(p => p.Key + "=" + p.Value)) + "}";
    }
}

namespace Swrve.ResourceManager
{
    /// <summary>One A/B resource: its attribute values by name.</summary>
    public class SwrveResource
    {
        public Dictionary<string, string> Attributes = new Dictionary<string, string>();
    }

    /// <summary>The resources the user gets, by uid.</summary>
    public class SwrveResourceManager
    {
        public SwrveResource GetResource(string uid)
        {
            string file = Path.Combine(Application.persistentDataPath, "SwrveResources.json");
            if (!File.Exists(file))
            {
                return null;
            }
            var resources = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(file));
            return resources.TryGetValue(uid, out var attributes) ? new SwrveResource { Attributes = attributes } : null;
        }
    }
}
