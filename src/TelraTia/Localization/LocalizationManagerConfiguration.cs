/*
 * Keeps the localization overrides from the "LocalizationManager" configuration. Each JSONFile
 * passed to OnSwrveUpdatedJsonFile is read into a LocalizationConfig.Entry, whose override map
 * Overrides exposes.
 */
using System.Collections.Generic;
using TelraTia.JsonUtilities;
using Localization;
using UnityEngine;

namespace TelraTia.Localization
{
	public class LocalizationManagerConfiguration : TelraTia.Configurations.SwrveDynamicConfiguration
	{
		private LocalizationConfig.Entry  m_ConfigEntry   = LocalizationConfig.Entry.Empty;

		public IDictionary<string, string> Overrides
		{
			get { return m_ConfigEntry.LocalizationOverwrites; }
		}

		protected override string Key
		{
			get { return "LocalizationManager"; }
		}

		protected override void OnSwrveUpdatedJsonFile (JSONFile jsonFile)
		{
			if(jsonFile != null)
			{
				System.Collections.Hashtable dict = jsonFile.Values;
				if(dict != null)
				{
					m_ConfigEntry = LocalizationConfig.Entry.FromHashtable(dict);
				}
			}
		}
	}
}
