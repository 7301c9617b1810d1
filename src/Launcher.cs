using System.Collections;
using UnityEngine;

/// <summary>
/// The first scene's script: starts the analytics session and its store location; once the start-up notice is gone, asks
/// for the privacy consent until it is given, then starts the flow at its first view.
/// </summary>
public class Launcher : MonoBehaviour
{
    private const string CONSENT_KEY = "YinSi";

    public GameObject m_Notice;

    private IEnumerator Start()
    {
        Telemetry.Initialize();
        TelraTia.Telemetry.TelemetryLocationInfo.Initialize();
        while (m_Notice != null && m_Notice.activeSelf)
        {
            yield return null;
        }

        if (PlayerPrefs.GetInt(CONSENT_KEY, 0) == 1)
        {
            StartFlow();
        }
        else
        {
            ProtocolController.Instance.ShowDialg(StartFlow);
        }
    }

    private void StartFlow()
    {
        FlowManager.Instance.StartFlow();
    }
}
