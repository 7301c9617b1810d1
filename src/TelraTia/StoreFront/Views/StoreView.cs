using System;
using System.Collections.Generic;
using TelraTia.AgeGates;
using TelraTia.StoreFront.Configurations;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TelraTia.StoreFront.Views
{
    /// <summary>
    /// The store screen. A button named after a product buys it and its text shows the price
    /// (when the store front displays prices); a bought product's button is hidden. The
    /// "RestoreButton" restores past purchases and the "CloseButton" closes the store. When the
    /// store front displays the age gate, a purchase or a restore reaches the billing only once
    /// the gate is passed.
    /// </summary>
    public class StoreView : View
    {
        protected const string FLOW_CLOSE_KEY = "CLOSE";
        private const string RESTORE_BUTTON_NAME = "RestoreButton";
        private const string CLOSE_BUTTON_NAME = "CloseButton";

        /// <summary>
        /// The key of the view the store was opened from; empty when none.
        /// </summary>
        protected string FromViewKey
        {
            get { return GetParameterValue<string>(FlowManager.FROM_PARAMETER_KEY) ?? string.Empty; }
        }

        public override void OnViewLoaded(Dictionary<string, object> parameters)
        {
            base.OnViewLoaded(parameters);

            bool showPrices = StoreFrontConfiguration.Instance == null || StoreFrontConfiguration.Instance.ShouldDisplayPrices;
            foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
            {
                StoreProduct product = Store.Instance.GetProduct(button.name);
                if (product != null)
                {
                    button.gameObject.SetActive(!product.IsPurchased);
                    Text price = button.GetComponentInChildren<Text>(true);
                    if (price != null)
                    {
                        price.text = showPrices ? product.PriceString : string.Empty;
                    }
                }
            }
        }

        public override void OnNotify(ISubject subject, object args)
        {
            base.OnNotify(subject, args);

            UIButton button = subject as UIButton;
            if (button != null && button.IsFired(subject, args))
            {
                if (button.name == CLOSE_BUTTON_NAME)
                {
                    FlowManager.Instance.TriggerAction(FLOW_CLOSE_KEY, null, null, LoadSceneMode.Additive);
                }
                else if (button.name == RESTORE_BUTTON_NAME)
                {
                    AfterAgeGate(Store.Instance.RestorePurchases);
                }
                else if (Store.Instance.GetProduct(button.name) != null)
                {
                    global::Telemetry.StorePageBuyClicked(button.name);
                    string productId = button.name;
                    AfterAgeGate(() => Store.Instance.Purchase(productId));
                }
            }
        }

        /// <summary>
        /// Runs the billing request at once, or behind the age gate when the store front displays
        /// one: only its success runs it, a cancel or a fail leaves the store as it was.
        /// </summary>
        private static void AfterAgeGate(Action request)
        {
            if (StoreFrontConfiguration.Instance != null && !StoreFrontConfiguration.Instance.ShouldDisplayAgeGate)
            {
                request();
                return;
            }
            // The billing is asked inside the app: no note of leaving it.
            var ageGateBuilder = new AgeGateBuilder { ShowLeavingAgeGate = false };
            ageGateBuilder.Succeeded += request;
            ageGateBuilder.ShowAgeGate();
        }
    }
}
