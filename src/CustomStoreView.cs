/*
 * A store screen that, on load, starts background music, silences the voice-over window, keeps the
 * optional ITEM_ID parameter and listens for successful purchases. Once the view is open it plays
 * voice-overs about that item, or the unlock-all pitch when no item was given. A successful
 * purchase sets a flag, unless the store came from a view whose key contains SETTINGS. The next
 * time the view gains focus, it reads that flag and closes itself through FlowManager. The
 * purchase listener added on load is removed when the closing sequence starts.
 */
using System.Collections.Generic;

using TelraTia.StoreFront.Views;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;

using UnityEngine.SceneManagement;

public class CustomStoreView : StoreView
{
    private const string PRODUCT_KEY = "Product";

    /// <summary>
    /// Set by OnPurchaseSucceeded and read in GainFocus, so the close happens on the next focus
    /// gain rather than inside the purchase callback.
    /// </summary>
    private bool m_CloseStore = false;

    /// <summary>
    /// Left empty when no ITEM_ID is passed, which sends PlayVOs to the generic unlock-all path.
    /// </summary>
    private string m_ItemId = string.Empty;

    #region Protected Functions

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        GenericFunctions.CanPlayBackgroundMusic = true;
        GenericFunctions.PlayBackgroundMusic();
        if (parameters.ContainsKey("ITEM_ID"))
        {
            m_ItemId = parameters["ITEM_ID"].ToString();
        }

        // Any voice-over still playing is stopped and the window forced hidden before the store's
        // own voice-overs are queued.
        PersistantObjetManager.Instance.VOWindow.ForceHide = true;
        PersistantObjetManager.Instance.VOWindow.StopVO(true);

        // Must stay paired with the removal in StartClosingSequence, or this view keeps receiving
        // purchase events.
        Store.Instance.PurchaseSucceeded += OnPurchaseSucceeded;
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        // Relies on OnViewLoaded having already stored m_ItemId.
        PlayVOs(m_ItemId);
    }

    protected override void StartClosingSequence()
    {
        PersistantObjetManager.Instance.VOWindow.StopVO(true);
        Store.Instance.PurchaseSucceeded -= OnPurchaseSucceeded;

        base.StartClosingSequence();
    }

    public override void GainFocus(Dictionary<string, object> parameters)
    {
        base.GainFocus(parameters);

        if (m_CloseStore == true)
        {
            // The flag is cleared first so each purchase triggers only one close.
            m_CloseStore = false;

            FlowManager.Instance.TriggerAction(FLOW_CLOSE_KEY, null, null, LoadSceneMode.Additive);
        }
    }

    #endregion  //Protected Functions

    #region Private Functions

	private void PlayVOs(string itemId)
    {
        // The order is item-specific clips, then Store_UnlockAll2. With no item, Store_UnlockAll1
        // plays only if some product is still locked; otherwise nothing plays.
        List<string> queuedVos = new List<string>();
        if (!string.IsNullOrEmpty(itemId))
        {
            //  Play the related VO so that the player understands what they're actually getting in the game.

            //  Check if it's a dog.
            if (System.Enum.IsDefined(typeof(PuppyPalaceEnums.eDog), itemId))
            {
                // Enum names are matched case-sensitively, so an item id of SCOUTY gives
                // Store_Scouty, Store_PuppyPack_Part2 and Store_UnlockAll2. An id found in no enum
                // still gets Store_UnlockAll2 alone.
                PuppyPalaceEnums.eDog dogType = (PuppyPalaceEnums.eDog) System.Enum.Parse(typeof(PuppyPalaceEnums.eDog), itemId);
                queuedVos.AddRange(FindDogQueuedVOs(dogType));
            }
            //  Else, check if it's an activity.
            else if (System.Enum.IsDefined(typeof(PuppyPalaceEnums.eClothing), itemId) == true
                      || System.Enum.IsDefined(typeof(PuppyPalaceEnums.ePhotoBackgroundsProps), itemId) == true
                      || System.Enum.IsDefined(typeof(PuppyPalaceEnums.eToys), itemId) == true
                      || System.Enum.IsDefined(typeof(PuppyPalaceEnums.eFoods), itemId) == true)
            {
                queuedVos.AddRange(FindActivityQueuedVOs(itemId));
            }
            queuedVos.Add("Store/Store_UnlockAll2");
        }
        //  Otherwise, play the generic unlock all intro.
        else if (StoreUtility.IsAnyProductLocked() == true)
        {
            queuedVos.Add("Store/Store_UnlockAll1");
        }

        foreach (string vo in queuedVos)
        {
            // Each key is passed to PlayVO in list order.
            PersistantObjetManager.Instance.VOWindow.PlayVO(vo, true, false, false, null);
        }
    }

    //  Maps Puppy vo key to the dogtype.
    private List<string> FindDogQueuedVOs(PuppyPalaceEnums.eDog dogType)
    {
        // A dog with no case below gets only the shared second part.
        List<string> queuedVos = new List<string>();

        switch (dogType)
        {
            case PuppyPalaceEnums.eDog.SCOUTY:
                queuedVos.Add("Store/Store_Scouty");
                break;
            case PuppyPalaceEnums.eDog.CINNAPUP:
                queuedVos.Add("Store/Store_Cinnapup");
                break;
            case PuppyPalaceEnums.eDog.PITTERPATCH:
                queuedVos.Add("Store/Store_Pitterpatch");
                break;
            case PuppyPalaceEnums.eDog.HENNA:
                queuedVos.Add("Store/Store_Henna");
                break;
            case PuppyPalaceEnums.eDog.MARMALADE:
                queuedVos.Add("Store/Store_Marmalade");
                break;
            case PuppyPalaceEnums.eDog.CHIFFON:
                queuedVos.Add("Store/Store_Chiffon");
                break;
            case PuppyPalaceEnums.eDog.TOM_TOM:
                queuedVos.Add("Store/Store_TomTom");
                break;
        }
        queuedVos.Add("Store/Store_PuppyPack_Part2");

        return queuedVos;
    }

    //  Maps activity key to the itemId.
    private List<string> FindActivityQueuedVOs(string itemId)
    {
        List<string> queuedVos = new List<string>();

        // The checks run in order and the first match wins; clothing and photo props share one
        // clip. Every call ends with the two shared activity parts.
        if (System.Enum.IsDefined(typeof(PuppyPalaceEnums.eClothing), itemId) == true || System.Enum.IsDefined(typeof(PuppyPalaceEnums.ePhotoBackgroundsProps), itemId) == true)
        {
            queuedVos.Add("Store/Store_PhotoPack");
        }
        else if (System.Enum.IsDefined(typeof(PuppyPalaceEnums.eToys), itemId))
        {
            queuedVos.Add("Store/Store_ToyPack");
        }
        else if (System.Enum.IsDefined(typeof(PuppyPalaceEnums.eFoods), itemId))
        {
            queuedVos.Add("Store/Store_TreatPack");
        }
        queuedVos.Add("Store/Store_ActivitiesPack_Part2");
        queuedVos.Add("Store/Store_ActivitiesPack_Part3");
        return queuedVos;
    }

    private void OnPurchaseSucceeded(StoreProduct product)
    {
        //  Don't close store if it's an free unlock all.
        if (!FromViewKey.Contains("SETTINGS"))
        {
            m_CloseStore = true;
        }
    }

    #endregion  //Private Functions
}
