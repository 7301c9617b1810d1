namespace TelraTia.PackDefinitionModule
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>
	/// The game's items (puppies, toys, foods, clothing, photo backgrounds and props) that packs
	/// lock. The packs and their items come from Configs/Packs (pack name: item names), and each
	/// pack is sold as the store product of its name. An item in no pack is free; an item in a
	/// pack is unlocked once its pack is bought. A locked item's action opens the store on it.
	/// </summary>
	public static class LockableItem
	{
		private const string PACKS_RESOURCE_PATH = "Configs/Packs";
		private const string LOCK_ACTION = "GO_TO_STORE";

		private static List<Pack> m_Packs;

		/// <summary>
		/// The pack that holds the item, or null for a free item.
		/// </summary>
		private static Pack GetPack(string itemName)
		{
			if (m_Packs == null)
			{
				m_Packs = new List<Pack>();
				Hashtable packs = (Hashtable)BudgeJson.jsonDecode(((TextAsset)Resources.Load(PACKS_RESOURCE_PATH)).text);
				foreach (DictionaryEntry pack in packs)
				{
					m_Packs.Add(new Pack((string)pack.Key, (ArrayList)pack.Value, false, false));
				}
			}
			return m_Packs.Find(pack => pack.Contains(itemName));
		}

		public static bool IsItemUnlocked(string itemName)
		{
			Pack pack = GetPack(itemName);
			TelraTia.UnityIAP.Products.StoreProduct product = pack == null ? null : TelraTia.UnityIAP.Store.Instance.GetProduct(pack.Name);
			return pack == null || (product != null && product.IsPurchased);
		}

		/// <summary>
		/// Opens the store over the current view on the item and its pack.
		/// </summary>
		public static void TriggerLockAction(string itemName)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["ITEM_ID"] = itemName;
			parameters["PACK_NAME"] = GetPack(itemName).Name;
			FlowManager.Instance.TriggerAction(LOCK_ACTION, parameters, null, LoadSceneMode.Additive);
		}
	}
}
