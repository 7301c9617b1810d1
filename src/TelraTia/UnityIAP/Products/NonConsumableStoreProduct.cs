using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP.Products 
{
    /// <summary>
    /// Non consumable products.
    /// </summary>
    public class NonConsumableStoreProduct : StoreProduct
    {
        /// <summary>
        /// The type of product.
        /// </summary>
        public override eType Type => eType.NonConsumable;
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="config"> Basic store product configuration details to import. </param>
        public NonConsumableStoreProduct(StoreProductConfiguration config) : base(config){}
    }
}
