using System.Collections.Generic;
using TelraTia.AgeGates;
using TelraTia.Utilities.DeepLinks;
using UnityEngine;

#if REQUIRES_SCENE_FLOW
using UnityEngine.SceneManagement;
#endif

public class BudgeCommonDeepLinkHandler : IDeepLinkHandler
{
    private static class DeepLinks
    {
        private const string SCHEME = "budge://";

        public const string OPEN_URL = SCHEME + "OpenURL";
        public const string OPEN_URL_WITH_AGE_GATE = SCHEME + "OpenUrlWithAgeGate";
        public const string RATE_THIS_APP = SCHEME + "RateThisApp";
        public const string TRIGGER_ACTION = SCHEME + "TriggerAction";
        public const string OPEN_STORE = SCHEME + "OpenStore";
        public const string OPEN_STORE_TO_PACK = SCHEME + "OpenStoreToPack";
    }

    private const string GO_TO_STORE_ACTION = "GO_TO_STORE";
    private const string PACK_NAME_KEY = "PACK_NAME";
    private const string URL_FORMAT = "{0}://{1}";
    private const char SLASH = '/';

    private static readonly char[] SPLIT_CHARS = { SLASH };
    private static readonly List<string> VALID_URL_PROTOCOLS = new List<string>
    {
        "http",
        "https"
    };

    #region Internal

    private static void OpenUrl(string protocol, string address)
    {
        if (VALID_URL_PROTOCOLS.Contains(protocol))
        {
            var url = string.Format(URL_FORMAT, protocol, address);

            Application.OpenURL(url);
        }
    }

    private static void OpenUrlWithAgeGate(string protocol, string address)
    {
        ShowAgeGate(OpenUrl, protocol, address, true);
    }

    private static void TriggerAction(string action)
    {
        #if REQUIRES_SCENE_FLOW
        FlowManager.Instance.TriggerAction(action.ToUpper(), null, null, LoadSceneMode.Additive);
        #endif
    }

    #region Age Gate

    private static void ShowAgeGate(System.Action callback, bool showLeavingMessage = false)
    {
        var ageGateBuilder = new AgeGateBuilder();
        ageGateBuilder.Succeeded += callback;
        ageGateBuilder.ShowLeavingAgeGate = showLeavingMessage;
        ageGateBuilder.ShowAgeGate();
    }

    private static void ShowAgeGate(System.Action<string> callback, string parameter, bool showLeavingMessage = false)
    {
        System.Action wrapper = () => callback(parameter);

        ShowAgeGate(wrapper, showLeavingMessage);
    }

    private static void ShowAgeGate(System.Action<string, string> callback, string parameter1, string parameter2,
        bool showLeavingMessage = false)
    {
        System.Action wrapper = () => callback(parameter1, parameter2);

        ShowAgeGate(wrapper, showLeavingMessage);
    }

    #endregion

    #endregion

    #region Deep Links

    [DeepLink(DeepLinks.OPEN_URL, true)]
    private static void OpenUrlHandler(string url)
    {
        var splitUrl = url.Split(SPLIT_CHARS, 2, System.StringSplitOptions.RemoveEmptyEntries);

        if (splitUrl != null && splitUrl.Length > 1)
        {
            var protocol = splitUrl[0];
            var address = splitUrl[1];

            OpenUrl(protocol, address);
        }
    }

    [DeepLink(DeepLinks.OPEN_URL_WITH_AGE_GATE, true)]
    private static void OpenUrlWithAgeGateHandler(string url)
    {
        var splitUrl = url.Split(SPLIT_CHARS, 2, System.StringSplitOptions.RemoveEmptyEntries);

        if (splitUrl.Length > 1)
        {
            var protocol = splitUrl[0];
            var address = splitUrl[1];

            OpenUrlWithAgeGate(protocol, address);
        }
    }

    [DeepLink(DeepLinks.RATE_THIS_APP)]
    private static void RateThisAppHandler()
    {
        #if USE_BUDGE_RATETHAPP
        SingletonComponent<RateThisAppManager>.Instance.HandleRateItPressed();
        #endif
    }

    [DeepLink(DeepLinks.RATE_THIS_APP)]
    private static void RateThisAppHandlerAgeGate(bool showAgeGate)
    {
        if (showAgeGate)
        {
            var ageGateBuilder = new AgeGateBuilder();
            ageGateBuilder.Succeeded += RateThisAppHandler;
            ageGateBuilder.ShowLeavingAgeGate = true;
            ageGateBuilder.ShowAgeGate();
        }
        else
        {
            RateThisAppHandler();
        }
    }

    [DeepLink(DeepLinks.OPEN_STORE)]
    private static void OpenStoreHandler()
    {
        TriggerActionHandler(GO_TO_STORE_ACTION);
    }

    [DeepLink(DeepLinks.OPEN_STORE)]
    private static void OpenStoreWithAgeGateHandler(bool showAgeGate)
    {
        TriggerActionWithAgeGateHandler(GO_TO_STORE_ACTION, showAgeGate);
    }

    [DeepLink(DeepLinks.OPEN_STORE_TO_PACK)]
    private static void OpenStoreToPack(string pack)
    {
        #if REQUIRES_SCENE_FLOW
        var parameters = new Dictionary<string, object>();

        parameters.Add(PACK_NAME_KEY, pack);

        FlowManager.Instance.TriggerAction(GO_TO_STORE_ACTION, parameters, null, LoadSceneMode.Additive);
        #endif
    }

    [DeepLink(DeepLinks.OPEN_STORE_TO_PACK)]
    private static void OpenStoreToPackWithAgeGate(string pack, bool showAgeGate)
    {
        if (showAgeGate)
        {
            ShowAgeGate(OpenStoreToPack, pack);
        }
        else
        {
            OpenStoreToPack(pack);
        }
    }

    [DeepLink(DeepLinks.TRIGGER_ACTION)]
    private static void TriggerActionHandler(string action)
    {
        TriggerAction(action);
    }

    [DeepLink(DeepLinks.TRIGGER_ACTION)]
    private static void TriggerActionWithAgeGateHandler(string action, bool showAgeGate)
    {
        if (showAgeGate)
        {
            ShowAgeGate(TriggerAction, action);
        }
        else
        {
            TriggerAction(action);
        }
    }

    #endregion

}
