using System;
using UnityEngine;
using UnityEngine.Purchasing;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class UnityIAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// These are static, so every instance shares them and they outlive scene reloads. Start skips
    /// set-up once they are set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // IAP Products: product ids are used to reference the product when making requests to the IAP store.
    //These must match the product ids that we've defined in our iOS and Android stores.
    private static string kProductIDConsumable = "consumable";
    /// <summary>
    /// These ids are read only by ProcessPurchase's logging and BuySubscription. The products
    /// actually registered come from StoreInventory.
    /// </summary>
    private static string kProductIDNonConsumable = "nonconsumable";
    private static string kProductIDSubscription = "subscription";

    // Apple App Store-specific product identifier for the consumable product.
    private static string kProductNameAppleConsumable = "com.unity3d.test.services.purchasing.consumable";
    // Apple App Store-specific product identifier for the non-consumable product.
    private static string kProductNameAppleNonConsumable = "com.unity3d.test.services.purchasing.nonconsumable";
    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription = "com.unity3d.test.services.purchasing.subscription";

    // Google Play Store-specific product identifier for the consumable product.
    private static string kProductNameGooglePlayConsumable = "com.unity3d.test.services.purchasing.consumable";
    // Google Play Store-specific product identifier for the non-consumable product.
    private static string kProductNameGooglePlayNonConsumable = "com.unity3d.test.services.purchasing.nonconsumable";
    // Google Play Store-specific product identifier for the subscription product.
    private static string kProductNameGooglePlaySubscription = "com.unity3d.test.services.purchasing.subscription";


    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }



    /// <summary>
    /// Every inventory item is registered as NonConsumable under iapitem.name. Its receipt
    /// therefore persists, and GetIsPurchased reads ownership from it.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // This requires a StoreInventory on the same GameObject; without one the access throws
        // NullReferenceException.
        foreach (StoreInventory.IAPInventoryItem iapitem in this.GetComponent<StoreInventory>().inventory)
        {
            // The generic id is iapitem.name; the two store-specific names map it onto Google Play
            // and the App Store.
            builder.AddProduct(iapitem.name, ProductType.NonConsumable, new IDs
            {
                        {iapitem.googleplayName, GooglePlay.Name},
                        {iapitem.iosName, AppleAppStore.Name}
            });

        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);



    }


    /// <summary>
    /// OnInitialized sets both references together. Until then every query below returns its
    /// fallback value.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    // purchase the item with the given product id
    public void BuyProduct(string productID)
    {

        BuyProductID(productID);
    }




    // default for the sample, mostly for debug purposes
    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }

    // pull the product price from the Unity API
    public string GetProductPrice(string productID)
    {
        // Before initialization the price is an empty string, so display code has to allow for a
        // blank label.
        if (IsInitialized())
        {
            // productID must be one registered in InitializePurchasing.
            return m_StoreController.products.WithID(productID).metadata.localizedPriceString;
        }

        return string.Empty;
    }

    // as above for decimal
    public decimal GetProductPriceDecimal(string productID)
    {
        if (!IsInitialized())
        {
            // 0m means "not ready" here, so it cannot be told apart from a real zero price.
            return 0m;
        }

        return m_StoreController.products.WithID(productID).metadata.localizedPrice;
    }

    // pull the product IAP status from the Unity API
    public bool GetIsPurchased(string productID)
    {
        if (IsInitialized())
        {
            // Before initialization every product reports unpurchased.
            return m_StoreController.products.WithID(productID).hasReceipt;
        }

        return false;
    }

    /// <summary>
    /// Failures here are only logged and never reach the caller. A started purchase reports back
    /// later through ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...

        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    

                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    m_StoreController.InitiatePurchase(product);

                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialiation.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            // log the exception rather than stat it, as usual exception behaviour even with in try catch is to stop the app and crash (unhandled exception)
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases. Apple currently requires explicit purchase restoration for IAP.
    // since IAP is nonconsumable we need to restore the items the user purchased (buying them is the last step of the IAP)
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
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
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // SendMessage requires a receiver by default, so StoreIAPManager's GameObject must
                // have an onTransactionsRestored method.
                StoreIAPManager.Instance.SendMessage("onTransactionsRestored", result);



            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }



    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // handle the case that the user has the game, but reinstalled since then, or does not sync their IAP cleanly
        RestorePurchases();
        // This is sent straight after restoration is started, not after it ends. onBillerReady
        // therefore does not mean restored items have arrived.
        StoreIAPManager.Instance.SendMessage("onBillerReady");
    }


    /// <summary>
    /// The references stay null, so all queries keep returning their fallbacks. This method makes
    /// no retry.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// The id branches only log. Every purchase, known or not, is passed to
    /// StoreIAPManager.onPurchased.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
       
        }
        // Or ... a subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
           
        }

        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));

        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 

        // intermediate hook to handle updating the scenelibrary based on success
        this.GetComponent<StoreIAPManager>().onPurchased(args);

        // Complete tells Unity Purchasing the transaction is finished and will not be delivered
        // again, so onPurchased must record it before returning.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // This logs the store-specific id, not the generic id used everywhere else.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }


}
