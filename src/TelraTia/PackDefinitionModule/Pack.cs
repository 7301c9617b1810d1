/*
 * Describes a named pack of items with free and disabled flags, built either from an ArrayList of
 * item names or from another pack's name and items under new flags. Lookups scan the item list by
 * exact name.
 */
namespace TelraTia.PackDefinitionModule
{
	using System.Collections;
	using System.Collections.Generic;
	using TelraTia;

	/// <summary>
	/// A PackDefinition represents a list of PackItems
	/// </summary>
	public sealed class Pack
	{
		#region Private Constants and Static Fields
		private const string DEFAULT_PACK_NAME = "DEFAULT_PACK";

		private const string TO_STRING_FORMAT = "[Pack Name={0}]";
		#endregion

		#region Private Fields

		private readonly string m_Name;
		private readonly bool m_IsDisabled;
		private readonly bool m_IsFree;
		private readonly IList<PackItem> m_Items = new List<PackItem>();
		#endregion

		#region Constructors
		public Pack( string name, ArrayList itemList, bool isFree, bool isDisabled )
		{
			m_Name = name;
			m_IsFree = isFree;
			m_IsDisabled = isDisabled;

			if( itemList != null )
			{
				for( int i = 0; i < itemList.Count; i++ )
				{
					// Entries that are not strings, and empty names, are skipped; for example
					// ["a", 5, "", "b"] yields items a and b.
					string itemName = itemList[i] as string;
					if( !string.IsNullOrEmpty( itemName ) )
					{
						PackItem packItem = new PackItem( itemName );
						m_Items.Add( packItem );
					}
				}
			}
		}

		public Pack( Pack pack, bool isFree, bool isDisabled )
		{
			m_Name = pack.Name;
			// The same list object is used by both packs, so a change to one pack's items is seen
			// in the other.
			m_Items = pack.Items;
			m_IsFree = isFree;
			m_IsDisabled = isDisabled;
		}
		#endregion

		#region Public Properties
		public bool IsDisabled { get { return m_IsDisabled; } }

		public bool IsFree { get { return m_IsFree; } }

		public IList<PackItem> Items { get { return m_Items; } }

		public string Name { get { return m_Name; } }

		public bool IsDefaultPack
		{
			get
			{
				// Needs a non-null name, since Equals is called on it; the match is ordinal and
				// case-sensitive.
				return m_Name.Equals( DEFAULT_PACK_NAME );
			}
		}
		#endregion
		#region Public Methods

		/// <summary>
		/// Does the pack contain an item with a name.
		/// </summary>
		/// <param name="itemName">Name of the item.</param>
		/// <returns></returns>
		public bool Contains( string itemName )
		{
			return GetItem( itemName ) != null;
		}

		/// <summary>
		/// Get the PackItem from Pack.
		/// </summary>
		public PackItem GetItem( string itemName )
		{
			PackItem ret = null;
			// The loop never stops early, so when two items share a name the last one is returned;
			// no match gives null, which Contains turns into false.
			for( int i = 0; i < m_Items.Count; i++ )
			{
				PackItem item = m_Items[i];
				if( item.Name.Equals( itemName ) )
				{
					ret = item;
				}
			}

			return ret;
		}

		/// <summary>
		/// To the string despcription of the item.
		/// </summary>
		public override string ToString()
		{
			return string.Format( TO_STRING_FORMAT, Name );
		}
		#endregion
	}
}
