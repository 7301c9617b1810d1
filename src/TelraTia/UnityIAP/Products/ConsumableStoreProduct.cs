using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP.Products
{
    /// <summary>
    /// Configuration details for a consumable product.
    /// </summary>
    public class ConsumableStoreProduct : StoreProduct
    {
        /// <summary>
        /// The type of product.
        /// </summary>
        public override eType Type => eType.Consumable;
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="config"> Basic store product configuration details to import. </param>
        public ConsumableStoreProduct(StoreProductConfiguration config) : base(config){}
    }  
}
