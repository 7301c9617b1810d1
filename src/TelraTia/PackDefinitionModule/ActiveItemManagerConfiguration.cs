/*
 * Holds the lists of active and inactive item names read from the "ActiveItems" dynamic
 * configuration. Each JSON update rebuilds both lists from the ACTIVE and INACTIVE arrays, and
 * callers read them through read-only views.
 */
namespace TelraTia.PackDefinitionModule
{
	using System.Collections;
	using System.Collections.Generic;
	using TelraTia.Extensions;
	using TelraTia.JsonUtilities;
	using TelraTia.Configurations;
	using TelraTia;

	public class ActiveItemManagerConfiguration : SwrveDynamicConfiguration
	{
		#region Private Constants and Static Fields
		private static class Keys
		{
			public const string ACTIVE = "ACTIVE";
			public const string INACTIVE = "INACTIVE";
		}

		#endregion

		#region Private Fields
		private readonly List<string> m_ActiveItems = new List<string>();
		private readonly List<string> m_InactiveItems = new List<string>();
		#endregion


		#region Public Properties
		#region Overrides
		protected override string Key
		{
			get
			{
				return "ActiveItems";
			}
		}
		#endregion

		public IList<string> ActiveItems
		{
			get
			{
				// AsReadOnly wraps the live list, so a view taken earlier also shows names added
				// by later updates.
				return m_ActiveItems.AsReadOnly();
			}
		}

		public IList<string> InactiveItems
		{
			get
			{
				return m_InactiveItems.AsReadOnly();
			}
		}
		#endregion

		#region Public and Internal Methods
		#region Overrides
		protected override void OnSwrveUpdatedJsonFile( JSONFile jsonFile )
		{
			// Both lists are cleared first, so a null file, or a key that is missing or not an
			// array, leaves that list empty instead of keeping the previous names.
			m_ActiveItems.Clear();
			m_InactiveItems.Clear();

			if( jsonFile != null )
			{
				if( jsonFile.GetObjectValue( Keys.ACTIVE ) is ArrayList activeItems )
				{
					IList<string> activeList = activeItems.ToList<string>();
					m_ActiveItems.AddRange( activeList );
				}

				if( jsonFile.GetObjectValue( Keys.INACTIVE ) is ArrayList inactiveItems )
				{
					IList<string> inactiveList = inactiveItems.ToList<string>();
					m_InactiveItems.AddRange( inactiveList );
				}
			}
		}
		#endregion
		#endregion
	}
}
