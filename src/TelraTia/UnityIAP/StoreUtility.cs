using System.Linq;
using TelraTia.UnityIAP.Products;

namespace TelraTia.UnityIAP
{
    /// <summary>
    /// What the player owns of the store's products.
    /// </summary>
    public static class StoreUtility
    {
        /// <summary>
        /// True if a non-consumable is not bought yet.
        /// </summary>
        public static bool IsAnyProductLocked()
        {
            return Store.Instance.Products.Any(p => p.Type == StoreProduct.eType.NonConsumable && !p.IsPurchased);
        }

        /// <summary>
        /// How many products the player owns.
        /// </summary>
        public static int ProductsPurchased()
        {
            return Store.Instance.Products.Count(p => p.IsPurchased);
        }
    }
}
