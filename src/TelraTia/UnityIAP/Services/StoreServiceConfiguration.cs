using System.Collections.Generic;
using TelraTia.UnityIAP.Products;
using UnityEngine;

namespace TelraTia.UnityIAP.Services
{
    /// <summary>
    /// The products that one store service (an app store) sells. Load makes the store products
    /// from their configurations.
    /// </summary>
    public class StoreServiceConfiguration : ScriptableObject
    {
        [SerializeField]
        private StoreProductConfiguration[] m_Products;

        private readonly List<StoreProduct> m_StoreProducts = new List<StoreProduct>();

        /// <summary>
        /// The store products, once loaded.
        /// </summary>
        public IList<StoreProduct> Products
        {
            get { return m_StoreProducts; }
        }

        public void Load()
        {
            m_StoreProducts.Clear();
            foreach (StoreProductConfiguration product in m_Products)
            {
                if (product.Type == StoreProduct.eType.NonConsumable)
                {
                    m_StoreProducts.Add(new NonConsumableStoreProduct(product));
                }
                else
                {
                    m_StoreProducts.Add(new ConsumableStoreProduct(product));
                }
            }
        }
    }
}
