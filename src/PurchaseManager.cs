using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP listener. It registers products from the two inspector lists, starts purchases and
/// grants rewards in ProcessPurchase.
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in Start, so it is null before then. The last instance to start wins.
    /// </summary>
    public static PurchaseManager instance;

    public List<PurchaseInfo> purchaseInfo = new List<PurchaseInfo>();
    public List<PurchaseInfo> purchaseInfoNonConsumable = new List<PurchaseInfo>();


	// Unity IAP objects 
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    /// <summary>
    /// Both store references are static and outlive this object. Once they are set, an instance in
    /// a later scene skips initialization.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// These generic IDs are registered only if one of the lists holds the same key. Otherwise
    /// buying them fails the lookup and is only logged.
    /// </summary>
    public static string kProductIDConsumable =    "consumable";
	public static string kProductIDNonConsumable = "nonconsumable";
	public static string kProductIDSubscription =  "subscription";

	// Apple App Store-specific product identifier for the subscription product.
	private static string kProductNameAppleSubscription =  "com.unity3d.subscription.new";

	// Google Play Store-specific product identifier subscription product.
	private static string kProductNameGooglePlaySubscription =  "com.unity3d.subscription.original"; 

    void Start()
    {
        instance = this;
        // Only the controller is checked here. InitializePurchasing also returns early once both
        // references are set.
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }
    public void InitializePurchasing() 
    {
        // Returns only after OnInitialized has stored both references.
        if (IsInitialized())
        {
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //
        // Write Google Play Store public key here
        //
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(
            "YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // Add products to be purchased
        for( int i = 0; i < purchaseInfo.Count; i ++ )
        {                                
			// The list a key sits in decides its product type. ProcessPurchase matches against the
			// same two lists.
			builder.AddProduct(purchaseInfo[i].key, ProductType.Consumable);              
        }
		for( int i = 0; i < purchaseInfoNonConsumable.Count; i ++ )
		{
			builder.AddProduct(purchaseInfoNonConsumable[i].key, ProductType.NonConsumable);              
		}

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }
    
    
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

	public void BuyConsumable()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDConsumable);
	}
    /// <summary>
    /// Takes a key from purchaseInfo or purchaseInfoNonConsumable. Any other key fails the lookup
    /// and is only logged.
    /// </summary>
    public void BuyItem(string key)
    {
        BuyProductID(key);
    }
	public void BuyNonConsumable()
	{
		// Buy the non-consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDNonConsumable);
	}


	public void BuySubscription() 
	{
		// Buy the subscription product using its the general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDSubscription);
	}
    void BuyProductID(string productId)
    {
        // Before OnInitialized, purchases are refused and logged. Nothing queues them for later.
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
                // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
            // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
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
    //  
    // --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    /// <summary>
    /// Called by Unity IAP for each completed or restored purchase. Returning Complete marks the
    /// transaction finished, even for an unrecognized product.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool found = false;

        // Every matching entry is rewarded, so a key listed twice grants its amount twice and
        // sends two analytics events.
        foreach( PurchaseInfo pi in purchaseInfo )
        {
            // Ordinal comparison means keys must match the store product ID exactly, including
            // case.
            if (String.Equals(args.purchasedProduct.definition.id, pi.key, StringComparison.Ordinal))
            {
                Debug.Log("COMPLETED PURCHASE OF " + pi.key);
                PlayerInfo.instance.AddDake(pi.amount, true);
                found = true;
                AnalyticsManager.instance.SendMadeIAP(pi.key, pi.cost);
            }
        }
        foreach (PurchaseInfo pi in purchaseInfoNonConsumable)
        {
            if (String.Equals(args.purchasedProduct.definition.id, pi.key, StringComparison.Ordinal))
            {
                Debug.Log("COMPLETED PURCHASE OF " + pi.key);
                // A non-consumable purchase sets hasStarterPack as well as adding its amount.
                PlayerInfo.instance.hasStarterPack = true;
                PlayerInfo.instance.AddDake(pi.amount, true);
                // The menu singletons are optional because a purchase can complete in a scene
                // without them. PlayerInfo and AnalyticsManager are not checked and must exist.
                if (MainMenuController.instance)
                {
                    MainMenuController.instance.SetMulti();
                }
                if (UIPurchaseMenu.instance)
                {
                    UIPurchaseMenu.instance.OnClickSelectCatagory(4);
                }
                found = true;
                AnalyticsManager.instance.SendMadeIAP(pi.key, pi.cost);

            }
        }
        if (!found)
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        
		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
