/*
 * Registers one non-consumable product, whose id comes from the inspector, with Unity IAP in
 * Start, and keeps the controller and extension provider that OnInitialized hands back. Until then
 * both are null, so RemoveAds and RestorePurchases only log and return. A completed purchase, or
 * one replayed by an Apple restore, reaches ProcessPurchase. For that product it saves the
 * RemoveAds flag to PlayerPrefs, sets GameManager.removeAds, hides the button and sends analytics.
 * The static manager refers to the instance whose Awake ran last.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager manager;

    public string removeAdsProductId;

    private IStoreController _storeController;
    private IExtensionProvider _extensionProvider;

    private void Awake()
    {
        manager = this;
    }

    private void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(removeAdsProductId, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _storeController = controller;
        _extensionProvider = extensions;
    }

    public void RemoveAds()
    {
        if (_storeController == null)
        {
            Debug.Log("RemoveAds: the store is not initialized");
            return;
        }

        _storeController.InitiatePurchase(_storeController.products.WithID(removeAdsProductId));
    }

    public void RestorePurchases()
    {
        if (_extensionProvider == null)
        {
            Debug.Log("RestorePurchases: the store is not initialized");
            return;
        }

        _extensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.Log("RestorePurchases: " + result));
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Product product = e.purchasedProduct;

        if (product.definition.id == removeAdsProductId)
        {
            PlayerPrefs.SetInt("RemoveAds", 1);
            GameManager.removeAds = true;
            UIManager.uiManager.removeAdsButton.SetActive(false);
            AnalyticsManager.RemoveAds();

            // The receipt's Payload field is itself a JSON string holding json and signature, so
            // the receipt is parsed twice. The price goes to analytics as an int of hundredths,
            // and the decimal cast truncates: 1.99 gives 199 and 0.999 gives 99.
            PurchaseReceipt receipt = JsonUtility.FromJson<PurchaseReceipt>(product.receipt);
            GooglePlayPayload payload = JsonUtility.FromJson<GooglePlayPayload>(receipt.Payload);
            AnalyticsManager.LogPurchased((int)(product.metadata.localizedPrice * 100), product.metadata.isoCurrencyCode, "RemoveAds", product.definition.id, "Settings", payload.json, payload.signature);
        }

        // Complete is returned for every product, matched or not, so the store treats each
        // transaction as finished rather than pending.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
    }
}

[System.Serializable]
public class PurchaseReceipt
{
    public string Store;
    public string TransactionID;
    public string Payload;
}

[System.Serializable]
public class GooglePlayPayload
{
    public string json;
    public string signature;
}
