/*
 * Unity debug overlay for the Swrve integration: it draws, in red, the client ID and the ABGroup
 * and ABTestsActive configuration values once SwrveUtility reports resources available, or a
 * waiting message otherwise, plus a horizontal row of buttons that randomize or reset the client
 * ID or open the resources URI. Each button is an sActionButton that pairs a caption with an
 * Action, and the nested constant classes supply both the captions and the root and key names
 * passed to SwrveUtility.GetValue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TelraTia.Swrve.Debugging.Extensions;
using UnityEngine;

namespace TelraTia.Swrve.Debugging
{
	public class SwrveUtilityDebugUI : MonoBehaviour
	{
		#region Strings
		private static class Strings
		{
			public const string OPEN_RESOURCES_URI = "Resources";
			public const string RANDOMIZE_ID = "Randomize ID";
			public const string RESET_ID = "Reset ID";
		}
		#endregion

		#region SwrveResources
		private static class SwrveResources
		{
			#region Configurations
			public static class Configurations
			{
				public const string NAME = "Configurations";

				#region Keys
				public static class Keys
				{
					public const string AB_GROUP = "ABGroup";
					public const string AB_TESTS_ACTIVE = "ABTestsActive";
				}
				#endregion
			}
			#endregion
		}
		#endregion

		private struct sActionButton
		{
			private Action m_Action;
			private string m_Text;

			public sActionButton(string text, Action action)
			{
				m_Action = action;
				m_Text = text;
			}

			public void OnGUI()
			{
				// The action runs only on a frame where GUILayout.Button reports a click; the
				// button is drawn first either way, so a null action still shows a caption that
				// does nothing.
				if((GUILayout.Button(m_Text) == true) &&
					((m_Action != null) == true))
				{
					m_Action();
				}
			}
		}

		private IList<sActionButton> m_Buttons;

		private static IList<sActionButton> CreateButtons()
		{
			var buttons = new List<sActionButton>();

			// Multicast delegate that runs in the order added: clear PlayerPrefs, delete the
			// contents of the persistent data folder, then randomize the client ID.
			Action deleteData = PlayerPrefs.DeleteAll;
			deleteData += DeletePersistentData;
			deleteData += SwrveUtility.RandomizeClientID;
			var deleteDataButton = new sActionButton(Strings.RANDOMIZE_ID, deleteData);
			buttons.Add(deleteDataButton);

			var resetClientID = new sActionButton(Strings.RESET_ID, SwrveUtility.ResetClientID);
			buttons.Add(resetClientID);

			var visitResources = new sActionButton(Strings.OPEN_RESOURCES_URI, SwrveUtility.OpenResourcesURI);
			buttons.Add(visitResources);

			// Wrapped read-only so the button list cannot be changed after it is created.
			return buttons.AsReadOnly();
		}

		private static void DeletePersistentData()
		{
			var di = new DirectoryInfo(Application.persistentDataPath);
			di.DeleteContents(true, true);
		}

		private static string GetABGroupValue()
		{
			var root = SwrveResources.Configurations.NAME;
			var subpath = SwrveResources.Configurations.Keys.AB_GROUP;
			var value = SwrveUtility.GetValue(root, subpath, string.Empty);

			return value;
		}

		private static bool GetABTestsActiveValue()
		{
			var root = SwrveResources.Configurations.NAME;
			var subpath = SwrveResources.Configurations.Keys.AB_TESTS_ACTIVE;
			var value = SwrveUtility.GetValue(root, subpath, false);

			return value;
		}

		private static Rect GetScreenRect()
		{
			var rect = new Rect(0f, 0f, Screen.width, Screen.height);

			return rect;
		}

		private static void UpdateButtons(IList<sActionButton> buttons)
		{
			if((buttons != null) == true)
			{
				GUILayout.BeginHorizontal();

				for(var i = 0; i < buttons.Count; ++i)
				{
					buttons[i].OnGUI();
				}

				GUILayout.EndHorizontal();
			}
		}

		private void UpdateLabels()
		{
			// The previous tint is saved here and restored at the end, so the red applies only to
			// these labels.
			var color = GUI.color;
			GUI.color = Color.red;

			GUILayout.BeginVertical();

			if(SwrveUtility.AreResourcesAvailable == true)
			{
				var clientIDLabel = string.Format("Client ID: {0}", SwrveUtility.ClientID);
				GUILayout.Label(clientIDLabel);

				var abGroupNameLabel = SwrveResources.Configurations.Keys.AB_GROUP;
				var abGroupValue = GetABGroupValue();
				var abGroupLabel = string.Format("{0}: {1}", abGroupNameLabel, abGroupValue);
				GUILayout.Label(abGroupLabel);

				var abTestsActiveNameLabel = SwrveResources.Configurations.Keys.AB_TESTS_ACTIVE;
				var abTestsActiveValue = GetABTestsActiveValue();
				// The label reads key name, then value, for example "ABTestsActive: False" when
				// GetValue returns false, since a bool formats as True or False.
				var abTestsActiveLabel = string.Format("{0}: {1}", abTestsActiveNameLabel, abTestsActiveValue);
				GUILayout.Label(abTestsActiveLabel);
			}
			else
			{
				GUILayout.Label("Waiting for Swrve initialization...");
			}

			GUILayout.EndVertical();

			GUI.color = color;
		}
	}
}
