using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using static LeaderInformations;

//This is the script to manage the IAPs. You need to name the SKUs accordingly.
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in Start, so it is null until the first instance has started.
    /// </summary>
    public static PurchaseManager Instance;

    //  Product identifiers for all products capable of being purchased: 
    //  "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    //  counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    //  also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)
    
    public static string ProductPackGems0 = "com.pelnerix.kingcrusher.packgems0";
    public static string ProductPackGems1 = "com.pelnerix.kingcrusher.packgems1";
    public static string ProductPackGems2 = "com.pelnerix.kingcrusher.packgems2";
    public static string ProductPackGems3 = "com.pelnerix.kingcrusher.packgems3";
    public static string ProductPackGems4 = "com.pelnerix.kingcrusher.packgems4";
    public static string ProductPackGems5 = "com.pelnerix.kingcrusher.packgems5";

    public static string ProductNoAds = "com.pelnerix.kingcrusher.noads";

    public static string ProductStarterPack = "com.pelnerix.kingcrusher.starterpack";
    public static string ProductMercenaryPack = "com.pelnerix.kingcrusher.mercenarypack";
    public static string ProductStarterPack2 = "com.pelnerix.kingcrusher.starterpack2";
    public static string ProductMercenaryPack2 = "com.pelnerix.kingcrusher.mercenarypack2";

    public static string ProductDailyLeader = "com.pelnerix.kingcrusher.dailyleader";

    private static IStoreController m_StoreController; // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private static Dictionary<string, System.Action<PurchaseEventArgs>> s_onPurchaseSuccess;
    private static Dictionary<string, System.Action<Product, PurchaseFailureReason>> s_onPurchaseFail;

    /// <summary>
    /// Static, so it keeps its value across instances for the life of the process.
    /// </summary>
    private static int s_goldLeaderCount = 0;

    void Start()
    {
        Instance = this;

        // The dictionaries are static but rebuilt on every Start, so callbacks registered before a
        // new instance starts are dropped.
        s_onPurchaseSuccess = new Dictionary<string, Action<PurchaseEventArgs>>();
        s_onPurchaseFail = new Dictionary<string, Action<Product, PurchaseFailureReason>>();

        // The controller is static, so a later instance reuses an existing store connection
        // instead of initializing again.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        var module3 = StandardPurchasingModule.Instance();
        // Affects only the fake store used when no real store is present.
        module3.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

        var builder = ConfigurationBuilder.Instance(module3);

        builder.AddProduct(ProductPackGems0, ProductType.Consumable);
        builder.AddProduct(ProductPackGems1, ProductType.Consumable);
        builder.AddProduct(ProductPackGems2, ProductType.Consumable);
        builder.AddProduct(ProductPackGems3, ProductType.Consumable);
        builder.AddProduct(ProductPackGems4, ProductType.Consumable);
        builder.AddProduct(ProductPackGems5, ProductType.Consumable);

        builder.AddProduct(ProductNoAds, ProductType.NonConsumable);
        builder.AddProduct(ProductStarterPack, ProductType.NonConsumable);
        builder.AddProduct(ProductMercenaryPack, ProductType.NonConsumable);
        builder.AddProduct(ProductStarterPack2, ProductType.NonConsumable);
        builder.AddProduct(ProductMercenaryPack2, ProductType.NonConsumable);
        // The daily leader is consumable and can be bought repeatedly, which is why it is restored
        // through a counter.
        builder.AddProduct(ProductDailyLeader, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);

    }

    /// <summary>
    /// Both references are assigned together in OnInitialized, and both stay null if initialization
    /// fails.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public Product GetProduct(string name)
    {
        // Returns null until OnInitialized has run. WithID also returns null for an id that was
        // not added to the builder.
        if (!IsInitialized())
        {
            Debug.LogError("Purchase not initialized !");
            return null;
        }

        return m_StoreController.products.WithID(name);
    }

    // Buy id from game ui
    public void BuyProductID(string productId, System.Action<PurchaseEventArgs> purchaseSuccess, System.Action<Product, PurchaseFailureReason> purchaseFail)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // Only one pending callback pair is kept per product id. A second buy of the same
                // id replaces the first pair, and Add would throw on a duplicate key without this
                // removal.
                if (s_onPurchaseSuccess.ContainsKey(product.definition.id))
                {
                    s_onPurchaseSuccess.Remove(product.definition.id);
                    s_onPurchaseFail.Remove(product.definition.id);
                    Debug.Log("pending buy ?");
                }

                s_onPurchaseSuccess.Add(product.definition.id, purchaseSuccess);
                s_onPurchaseFail.Add(product.definition.id, purchaseFail);
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect an answer from the Product Service at any time after
                // calling this method. Notification of a success purchase is delivered as 
                // a call to the ProcessPurchase() method.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                // Neither callback is invoked on this path or when not initialized, so the caller
                // gets no result.
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases,
    // like Google. Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {

            // Restarts the daily leader count so each transaction replayed by this restore is
            // counted from 1. Nothing else resets it, and it is never saved.
            s_goldLeaderCount = 0;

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
            });
        }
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
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        string productId = args.purchasedProduct.definition.id;

        // The callback runs before both entries are removed, so the success and fail entries for
        // an id leave together.
        if (s_onPurchaseSuccess.ContainsKey(productId))
        {
            var ev = s_onPurchaseSuccess[productId];
            ev(args);
            s_onPurchaseSuccess.Remove(productId);
            s_onPurchaseFail.Remove(productId);
        }
        else
        {
            // With no pending callback for this id, the purchase is treated as a restore or a
            // replayed transaction and granted through RestoreByID.
            RestoreByID(productId);
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void RestoreByID(string productId)
    {
        // Ids are compared ignoring case, while the callback dictionaries match case exactly.
        if (string.Equals(productId, ProductNoAds, StringComparison.OrdinalIgnoreCase))
        {
            if (!PlayerGameplay.Instance.NoAds)
            {
                PlayerGameplay.Instance.SetNoAds();
            }
        }
        else if (string.Equals(productId, ProductStarterPack, StringComparison.OrdinalIgnoreCase) || string.Equals(productId, ProductStarterPack2, StringComparison.OrdinalIgnoreCase))
        {
            // Both starter packs and both mercenary packs also grant no ads, the same as the no
            // ads product.
            if (!PlayerGameplay.Instance.NoAds)
            {
                PlayerGameplay.Instance.SetNoAds();
            }
            // When the pack flag is already set, only the missing leaders are topped up. Otherwise
            // the grant goes through ShopCanvas.BuyStarterPackMethod.
            if (PlayerGameplay.Instance.StarterpackBought)
            {
                // These count every saved leader of the rarity, whatever granted it.
                int rarity1 = GetPersistentLeaderCountByRarity(LeaderRarity.Rarity1);
                int rarity2 = GetPersistentLeaderCountByRarity(LeaderRarity.Rarity2);

                int unlockCount = 0;
                // Example: with 0 Rarity1 leaders, 2 are added. With 3, none are added and none
                // are taken away.
                if (rarity1 < 2)
                {
                    unlockCount = 2 - rarity1;
                    AddLeader(LeaderRarity.Rarity1, unlockCount);//start with 2 first tier leaders + 1 second tier
                }

                if (rarity2 < 1)
                {
                    unlockCount = 1 - rarity2;
                    AddLeader(LeaderRarity.Rarity2, unlockCount);
                }
            }
            else
            {
                ShopCanvas.BuyStarterPackMethod(false);
            }
        }
        else if (string.Equals(productId, ProductMercenaryPack, StringComparison.OrdinalIgnoreCase) || string.Equals(productId, ProductMercenaryPack2, StringComparison.OrdinalIgnoreCase))
        {
            if (!PlayerGameplay.Instance.NoAds)
            {
                PlayerGameplay.Instance.SetNoAds();
            }
            // Same top-up rule as the starter pack, with the targets swapped.
            if (PlayerGameplay.Instance.MercenaryPackBought)
            {
                int rarity1 = GetPersistentLeaderCountByRarity(LeaderRarity.Rarity1);
                int rarity2 = GetPersistentLeaderCountByRarity(LeaderRarity.Rarity2);

                int unlockCount = 0;
                // Example: with 0 Rarity1 and 1 Rarity2 leaders, 1 of each is added.
                if (rarity1 < 1)
                {
                    unlockCount = 1 - rarity1;
                    AddLeader(LeaderRarity.Rarity1, unlockCount);//start with 1 first tier leader + 2 second tier
                }

                if (rarity2 < 2)
                {
                    unlockCount = 2 - rarity2;
                    AddLeader(LeaderRarity.Rarity2, unlockCount);
                }
            }
            else
            {
                ShopCanvas.BuyMercenaryPackMethod(false);
            }
        }
        else if (string.Equals(productId, ProductDailyLeader, StringComparison.OrdinalIgnoreCase))
        {
            //restoring properly IAPs with counter is a little bit tricky
            //if it's the first one, it means we never bought one
            //so we need to count how many daily leader we have in local saves
            //and restore it accordingly

            //each time this method is called we increment the local counter
            s_goldLeaderCount++;

            //then count the daily leaders in the local saves
            int transactionCount = GetPersistentLeaderCountByRarity(LeaderRarity.Rarity3);
            
            int unlockCount = 0;

            //if the local saves count is lower than the restored purchase count, the local saves are not up to date
            //so we need to sync the local saves
            if(transactionCount < s_goldLeaderCount)
            {
                // The counter is the number of daily leader transactions replayed since the last
                // restore. Example: on the third replay s_goldLeaderCount is 3, and with 1 Rarity3
                // leader saved, 2 are added.
                unlockCount = s_goldLeaderCount - transactionCount;
                AddLeader(LeaderRarity.Rarity3, unlockCount);
            }
        }
    }

    private void AddLeader(LeaderRarity rarity, int count = 1)
    {
        for(int c = 0; c < count; c++)
        {
            LeaderInstance lReward = LeaderInformations.Instance.GetNewLeaderInstance(rarity);

            // A duplicate goes to ShopCanvas.DuplicateBehavior and is added to neither list, so
            // the saved count for the rarity can stay below the target after this loop.
            bool isduplicate = ShopCanvas.IsDuplicate(lReward.LeaderType);
            if (isduplicate)
            {
                ShopCanvas.DuplicateBehavior(lReward);
            }
            else
            {
                // Each new leader goes into both lists, and only PersistentLeader is counted by
                // GetPersistentLeaderCountByRarity.
                PlayerGameplay.Instance.LeadersUnlocked.Add(lReward);
                PlayerGameplay.Instance.PersistentLeader.Add(lReward);
            }
        }
    }

    private int GetPersistentLeaderCountByRarity(LeaderRarity rarity)
    {
        // An empty list gives 0 here, the same as the loop would.
        if(PlayerGameplay.Instance.PersistentLeader.Count == 0)
        {
            return 0;
        }

        int count = 0;
        foreach(LeaderInstance instance in PlayerGameplay.Instance.PersistentLeader)
        {
            if(LeaderInformations.Instance.GetRarity(instance) == rarity)
            {
                count++;
            }
        }
        return count;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        
        // Callbacks are keyed by the general id, not the store-specific id logged above.
        string productId = product.definition.id;

        // A failure with no pending callback is only logged.
        if (s_onPurchaseFail.ContainsKey(productId))
        {
            var ev = s_onPurchaseFail[productId];
            ev(product, failureReason);
            s_onPurchaseSuccess.Remove(productId);
            s_onPurchaseFail.Remove(productId);
        }
    }
}
