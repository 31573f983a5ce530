// Stands in for the in-app billing parts of the Android native plugin (AndroidInAppPurchaseManager,
// BillingResult, GooglePurchaseTemplate, GoogleProductTemplate, AndroidInventory) and of Ultimate
// Mobile (UM_InAppPurchaseManager, UM_InAppProduct, UM_PurchaseResult, UM_BillingConnectionResult),
// as ServiceInApp.cs calls them. The catalog is products.json. A purchase ends unpaid unless a test
// called AndroidInAppPurchaseManager.PayNextPurchaseForTest() first. Results arrive on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using StandInSupport;

namespace StandInSupport
{
    internal sealed class CatalogProduct
    {
        public string Sku { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public string Currency { get; set; }

        public string PriceText => Price.ToString("0.00", CultureInfo.InvariantCulture);

        static List<CatalogProduct> all;
        public static List<CatalogProduct> All => all ??= DataFile.Load<List<CatalogProduct>>("products.json");
        public static CatalogProduct Find(string sku) => All.FirstOrDefault(p => p.Sku == sku);
    }
}

// Google Play billing response codes used here: 0 OK, 1 user cancelled, 3 billing unavailable,
// 4 item unavailable, 7 item already owned, 8 item not owned.
public class BillingResult
{
    public int response { get; }
    public string message { get; }
    public bool isSuccess => response == 0;
    public GooglePurchaseTemplate purchase { get; }

    internal BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
    {
        this.response = response;
        this.message = message;
        this.purchase = purchase;
    }
}

public class GooglePurchaseTemplate
{
    public string SKU { get; }
    public string originalJson { get; }
    public string signature { get; }

    internal GooglePurchaseTemplate(string sku, string originalJson = "", string signature = "")
    {
        SKU = sku;
        this.originalJson = originalJson;
        this.signature = signature;
    }
}

public class GoogleProductTemplate
{
    public string Title { get; }
    public string OriginalJson { get; }

    internal GoogleProductTemplate(CatalogProduct p)
    {
        Title = p.Title;
        OriginalJson = JsonCodec.Serialize(new Dictionary<string, object>
        {
            ["productId"] = p.Sku,
            ["type"] = "inapp",
            ["title"] = p.Title,
            ["description"] = p.Description,
            ["price"] = p.PriceText + " " + p.Currency,
            ["price_amount_micros"] = (long)(p.Price * 1000000m),
            ["price_currency_code"] = p.Currency,
        });
    }
}

public class AndroidInventory
{
    public List<GooglePurchaseTemplate> Purchases { get; } = new();
    public List<GoogleProductTemplate> Products { get; } = new();
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;

    static bool payNext;
    static int orders;

    /// <summary>For tests only: the next Purchase call is paid (taken by that call whatever its outcome).</summary>
    public static void PayNextPurchaseForTest() => payNext = true;

    bool connected;
    public AndroidInventory Inventory { get; } = new();

    public void LoadStore()
    {
        // Setup always succeeds here, one frame later. On a device the connection to Google Play
        // can fail, and the setup result then reports billing unavailable (3).
        Engine.Later(0, () =>
        {
            connected = true;
            ActionBillingSetupFinished?.Invoke(new BillingResult(0, "Billing service connected"));
        });
    }

    public void RetrieveProducDetails()
    {
        Engine.Later(0, () =>
        {
            BillingResult result;
            if (!connected) result = new BillingResult(3, "Billing is not set up");
            else
            {
                Inventory.Products.Clear();
                Inventory.Products.AddRange(CatalogProduct.All.Select(p => new GoogleProductTemplate(p)));
                result = new BillingResult(0, "Product details retrieved");
            }
            ActionRetrieveProducsFinished?.Invoke(result);
        });
    }

    public void Purchase(string sku)
    {
        bool paid = payNext;
        payNext = false;
        Engine.Later(0, () =>
        {
            BillingResult result;
            if (!connected) result = new BillingResult(3, "Billing is not set up", new GooglePurchaseTemplate(sku));
            else if (CatalogProduct.Find(sku) == null) result = new BillingResult(4, "Unknown product", new GooglePurchaseTemplate(sku));
            else if (Inventory.Purchases.Any(p => p.SKU == sku)) result = new BillingResult(7, "Item already owned", new GooglePurchaseTemplate(sku));
            else if (!paid) result = new BillingResult(1, "Purchase not paid", new GooglePurchaseTemplate(sku));
            else
            {
                // The paid purchase stays in Inventory.Purchases until Consume removes it. Until
                // then, another Purchase of the same SKU ends with 7, as Google Play answers for a
                // non-consumed item.
                var purchase = Paid(sku);
                Inventory.Purchases.Add(purchase);
                result = new BillingResult(0, "Purchase paid", purchase);
            }
            ActionProductPurchased?.Invoke(result);
        });
    }

    public void Consume(string sku)
    {
        Engine.Later(0, () =>
        {
            var owned = Inventory.Purchases.FirstOrDefault(p => p.SKU == sku);
            BillingResult result;
            if (owned == null) result = new BillingResult(8, "Item not owned", new GooglePurchaseTemplate(sku));
            else
            {
                Inventory.Purchases.Remove(owned);
                result = new BillingResult(0, "Purchase consumed", owned);
            }
            ActionProductConsumed?.Invoke(result);
        });
    }

    // The receipt; its signature is a SHA-256 digest of the receipt (there is no store key here).
    static GooglePurchaseTemplate Paid(string sku)
    {
        int n = ++orders;
        string json = JsonCodec.Serialize(new Dictionary<string, object>
        {
            ["orderId"] = "GPA.LOCAL-" + n.ToString("D4", CultureInfo.InvariantCulture),
            ["productId"] = sku,
            ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            ["purchaseState"] = 0,
            ["purchaseToken"] = Guid.NewGuid().ToString("N"),
        });
        string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json)));
        return new GooglePurchaseTemplate(sku, json, signature);
    }
}

public class UM_BillingConnectionResult
{
    public bool isSuccess { get; }
}

public class UM_InAppProduct
{
    public string id { get; private set; }
    public string Description { get; private set; }
    public string CurrencyCode { get; private set; }
    public string ActualPrice { get; private set; }

    public UM_InAppProduct() { }

    internal UM_InAppProduct(CatalogProduct p)
    {
        id = p.Sku;
        Description = p.Description;
        CurrencyCode = p.Currency;
        ActualPrice = p.PriceText;
    }

    public override string ToString() => id + " (" + ActualPrice + " " + CurrencyCode + ")";
}

public class IOS_StoreKitPurchaseInfo
{
    public string Receipt { get; }
}

/// <summary>
/// isSuccess, product and IOS_PurchaseInfo have no setter and are never assigned here, so they
/// always read false and null. Ultimate Mobile fills them from the store's answer.
/// </summary>
public class UM_PurchaseResult
{
    public bool isSuccess { get; }
    public UM_InAppProduct product { get; }
    public IOS_StoreKitPurchaseInfo IOS_PurchaseInfo { get; }
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
    // The iOS connection flow is never started by the game, so this is never raised.
    public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;

    /// <summary>The product of products.json with that SKU, or null.</summary>
    public UM_InAppProduct GetProductById(string id)
    {
        var p = CatalogProduct.Find(id);
        return p == null ? null : new UM_InAppProduct(p);
    }
}
