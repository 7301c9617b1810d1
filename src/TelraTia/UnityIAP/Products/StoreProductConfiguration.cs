using System;
using UnityEngine;

namespace TelraTia.UnityIAP.Products
{
    /// <summary>
    /// A product as the IAP configuration lists it: its id in the store, its type and its price in
    /// US dollars, which the store lists in the account's currency.
    /// </summary>
    [Serializable]
    public class StoreProductConfiguration
    {
        [SerializeField]
        private string m_ID;

        [SerializeField]
        private StoreProduct.eType m_Type;

        [SerializeField]
        private decimal m_Price;

        public string ID
        {
            get { return m_ID; }
        }

        public StoreProduct.eType Type
        {
            get { return m_Type; }
        }

        public decimal Price
        {
            get { return m_Price; }
        }
    }
}
