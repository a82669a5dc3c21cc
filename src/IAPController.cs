using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Registers the product table with Unity IAP, starts purchases by generic product ID and passes
/// each result to OnPurchaseComplete.
/// </summary>
public class IAPController : MonoBehaviour, IStoreListener
{
    // PRODUCT IDENTIFIER MUST MATCH IAP ID IN STORE //
    #region Paid Content
    public const string coinsSmall = "SmallAmountCoins";
    public const string coinsMedium = "MediumAmountCoins";
    public const string coinsLarge = "LargeAmountCoins";
    public const string coinsExtraLarge = "ExtraLargeAmountCoins";
    public const string zollarsSmall = "SmallAmountZollars";
    public const string zollarsMedium = "MediumAmountZollars";
    public const string zollarsLarge = "LargeAmountZollars";
    public const string zollarsExtraLarge = "ExtraLargeAmountZollars";
    public const string removeAds = "removeAds";

    /// <summary>
    /// Store-side product IDs for Google Play; they must match the entries configured in that
    /// store.
    /// </summary>
    private const string coinsSmall_Google = "coins.small";
    private const string coinsMedium_Google = "coins.medium";
    private const string coinsLarge_Google = "coins.large";
    private const string coinsExtraLarge_Google = "coins.extralarge";
    private const string zollarsSmall_Google = "zollars.small";
    private const string zollarsMedium_Google = "zollars.medium";
    private const string zollarsLarge_Google = "zollars.large";
    private const string zollarsExtraLarge_Google = "zollars.extralarge";
    public const string removeAds_Google = "remove.ads";

    /// <summary>
    /// Store-side IDs for the Apple App Store. They differ from the Google ones only in the casing
    /// of the extra-large entries.
    /// </summary>
    private const string coinsSmall_Apple = "coins.small";
    private const string coinsMedium_Apple = "coins.medium";
    private const string coinsLarge_Apple = "coins.large";
    private const string coinsExtraLarge_Apple = "coins.extraLarge";
    private const string zollarsSmall_Apple = "zollars.small";
    private const string zollarsMedium_Apple = "zollars.medium";
    private const string zollarsLarge_Apple = "zollars.large";
    private const string zollarsExtraLarge_Apple = "zollars.extraLarge";
    public const string removeAds_Apple = "remove.ads";
    #endregion

    public UnityAction<PurchasableItem, bool> OnPurchaseComplete = null;

    /// <summary>
    /// True only after OnInitialized has stored both references. A failed initialisation leaves it
    /// false, and every purchase or restore call then only logs.
    /// </summary>
    public bool IsInitialized
    {
        get
        {
            return storeController != null && storeExtensionProvider != null;
        }
    }

    /// <summary>
    /// Static, so the store references outlive this component and are shared by every instance.
    /// Once they are set, a later Init or InitializePurchasing returns without building a new
    /// configuration.
    /// </summary>
    public static IStoreController storeController = null;
    public static IExtensionProvider storeExtensionProvider = null;
    /// <summary>
    /// Last item requested through BuyConsumable; both store callbacks report this value. It starts
    /// as None and is not reset after a callback.
    /// </summary>
    private PurchasableItem purchasedCurrency = PurchasableItem.None;

    /// <summary>
    /// Checks only storeController; InitializePurchasing repeats the full check.
    /// </summary>
    public void Init()
    {
        if (storeController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized) return;

        Debug.Log("Initialising IAP");

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // The first argument is the generic ID that BuyProductID looks up. The IDs table gives the
        // ID each store knows the product by.
        builder.AddProduct(coinsSmall, ProductType.Consumable, new IDs()
        {
            { coinsSmall_Google, GooglePlay.Name },
            { coinsSmall_Apple, AppleAppStore.Name }
        });

        builder.AddProduct(coinsMedium, ProductType.Consumable, new IDs()
        {
            { coinsMedium_Google, GooglePlay.Name },
            { coinsMedium_Google, AppleAppStore.Name }
        });

        builder.AddProduct(coinsLarge, ProductType.Consumable, new IDs()
        {
            { coinsLarge_Google, GooglePlay.Name },
            { coinsLarge_Google, AppleAppStore.Name }
        });

        builder.AddProduct(coinsExtraLarge, ProductType.Consumable, new IDs()
        {
            { coinsExtraLarge_Google, GooglePlay.Name },
            { coinsExtraLarge_Apple, AppleAppStore.Name }
        });

        builder.AddProduct(zollarsSmall, ProductType.Consumable, new IDs()
        {
            { zollarsSmall_Google, GooglePlay.Name },
            { zollarsSmall_Google, AppleAppStore.Name }
        });

        builder.AddProduct(zollarsMedium, ProductType.Consumable, new IDs()
        {
            { zollarsMedium_Google, GooglePlay.Name },
            { zollarsMedium_Google, AppleAppStore.Name }
        });

        builder.AddProduct(zollarsLarge, ProductType.Consumable, new IDs()
        {
            { zollarsLarge_Google, GooglePlay.Name },
            { zollarsLarge_Google, AppleAppStore.Name }
        });

        builder.AddProduct(zollarsExtraLarge, ProductType.Consumable, new IDs()
        {
            { zollarsExtraLarge_Google, GooglePlay.Name },
            { zollarsExtraLarge_Apple, AppleAppStore.Name }
        });

        builder.AddProduct(removeAds, ProductType.Consumable, new IDs()
        {
            { removeAds_Google, GooglePlay.Name },
            { removeAds_Google, AppleAppStore.Name }
        });

        //// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        //// and this class to listen for when the initialiation is complete or has failed
        UnityPurchasing.Initialize(this, builder);
    }

    #region BUY ITEMS
    /// <summary>
    /// Records the item before the purchase starts, because the store result arrives later through
    /// the listener callbacks. An item with no case here, such as None, still overwrites
    /// purchasedCurrency but starts no purchase.
    /// </summary>
    public void BuyConsumable(PurchasableItem item)
    {
        purchasedCurrency = item;

        switch (item)
        {
            case PurchasableItem.SmallAmountOfZollars:
                {
                    BuyProductID(zollarsSmall);
                }
                break;
            case PurchasableItem.MediumAmountOfZollars:
                {
                    BuyProductID(zollarsMedium);
                }
                break;
            case PurchasableItem.LargeAmountOfZollars:
                {
                    BuyProductID(zollarsLarge);
                }
                break;
            case PurchasableItem.ExtraLargeAmountOfZollars:
                {
                    BuyProductID(zollarsExtraLarge);
                }
                break;
            case PurchasableItem.SmallAmountOfCoins:
                {
                    BuyProductID(coinsSmall);
                }
                break;
            case PurchasableItem.MediumAmountOfCoins:
                {
                    BuyProductID(coinsMedium);
                }
                break;
            case PurchasableItem.LargeAmountOfCoins:
                {
                    BuyProductID(coinsLarge);
                }
                break;
            case PurchasableItem.ExtraLargeAmountOfCoins:
                {
                    BuyProductID(coinsExtraLarge);
                }
                break;
            case PurchasableItem.RemoveAdverts:
                {
                    BuyProductID(removeAds);
                }
                break;
            default:
                break;
        }


    }

    private void BuyProductID(string productId)
    {
        // If IAP service has been initialized, initiate purchase of the product
        try
        {
            if (IsInitialized)
            {
                Product product = storeController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.

                    // Only this branch leads to a store callback. The not-found, unavailable,
                    // not-initialised and exception branches only log, so OnPurchaseComplete is
                    // not called for them.
                    storeController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded due to 
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        // Complete the unexpected exception handling ...
        catch (Exception e)
        {
            // ... by reporting any unexpected exception for later diagnosis.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }
    #endregion
    /// <summary>
    /// Restoring is only requested on iPhone and macOS players. Restored products arrive through
    /// ProcessPurchase, which reports purchasedCurrency rather than the restored product.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized)
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");
            // Fetch the Apple store-specific subsystem.
            var apple = storeExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    #region Store Listeners
    //
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("IAP OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        storeController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        storeExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Returning Complete tells the store the purchase is finished and will not be delivered again,
    /// so the OnPurchaseComplete handler must grant the item before this method returns. The item
    /// reported is purchasedCurrency, the last one passed to BuyConsumable, not the product in
    /// args.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        Debug.LogFormat("IAP purchase of {0} is complete.", purchasedCurrency.ToString());

        if (OnPurchaseComplete != null)
        {
            OnPurchaseComplete(purchasedCurrency, true);
        }
        else
        {
            Debug.LogError("OnPurchaseComplete is unassigned!");
        }

        // Amount is the enum's numeric value, not a price or a quantity.
        UnityAnalyticsManager.E_IAP(new IAPData { ItemBought = System.Enum.GetName(typeof(PurchasableItem), purchasedCurrency),
                                                        Amount = (int)purchasedCurrency});

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Reports false for the last requested item, then logs the store-specific ID of the product
    /// the store names.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (OnPurchaseComplete != null)
        {
            OnPurchaseComplete(purchasedCurrency, false);
        }
        else
        {
            Debug.LogError("OnPurchaseComplete is unassigned!");
        }

        UnityAnalyticsManager.E_IAPFailed(new IAPFailedData
                                            {
                                            FailedReason = System.Enum.GetName(typeof(PurchaseFailureReason), failureReason),
                                            ItemBought = System.Enum.GetName(typeof(PurchasableItem), purchasedCurrency),
                                            Amount = (int)purchasedCurrency
                                            });

        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
    #endregion
}
