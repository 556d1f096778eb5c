using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the connection outlives this component. A new IAPManager in a later scene skips
    /// initialization when the controller is already set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Declare custom consumable item name
    public static string PRODUCT_10000_COIN = "dashera1";

    public static IAPManager Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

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

        // This ID must match the product configured in the store. As a consumable it can be bought
        // again and again.
        builder.AddProduct(PRODUCT_10000_COIN, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are set together in OnInitialized, so either both are null or both are set.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void Buy10000Coin()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(PRODUCT_10000_COIN);
    }

    /// <summary>
    /// When purchasing is not initialized or the product is unavailable, this only logs a message.
    /// No failure callback is raised.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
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
            // ... report the fact Purchasing has not succeeded initializing yet.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // --- IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// On failure the controller stays null, so every later purchase attempt logs "Not initialized"
    /// until InitializePurchasing succeeds.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Adds 10000 to the same "Coin" key the game reads. Returning Complete tells the store the
    /// transaction is finished, so it is not delivered again. Unrecognized products are also marked
    /// Complete and grant nothing.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_10000_COIN, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            int coin_ = PlayerPrefs.GetInt("Coin");
            coin_ = coin_ + 10000;
            PlayerPrefs.SetInt("Coin", coin_);
        }
        // Or ... an unknown product has been purchased by this user.
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating that this product has completely been received.
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
