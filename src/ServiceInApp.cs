/*
 * Runs in-app purchases through the Android billing plugin and reports each stage to the one
 * callback given to Init. Init subscribes static handlers and loads the store. When billing setup
 * succeeds, the ready flag is set and product details are requested, and their arrival sends
 * INFO_RECEIVED. Purchase starts a buy and holds a processing flag, which is cleared by a purchase
 * result, a product-details result or a ten-second timeout in Update. Handlers for the
 * cross-platform manager's connection and purchase results, and ApplePurchaseReply, report through
 * the same callback.
 */
using UnityEngine;


public class ServiceInApp : Service<ServiceInApp>
{

    public bool IsProcessing()
    {
        return (processing);
    }

    public bool IsReady()
    {
        return (_isInited);
    }



    /// <summary>
    /// This is static so the static billing handlers can reach it. Init sets it, and every handler
    /// reports through it.
    /// </summary>
    static INTRASERVICE.MyCallBack_InApp delegateFunction =null;
    public void Purchase(string id)
    {
        // While a purchase is in flight, further calls return silently until a result or the
        // timeout clears the flag.
        if (processing)
            return;

        Debug.Log("* * * (InAPp) 'Purchase' trying to Buy A ...");

                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(id);

        processing = true;
        // For example, a purchase started at Time.time 42.5 stays in processing until 52.5 unless
        // a result arrives first.
        timeout = Time.time + 10;
        Debug.Log("* * * (InAPp) 'Purchase' trying to Buy B ...");
    }

    public void Redeem()
    {
        INTRASERVICE.Ajax_StoreRedeem();
    }

    static void Consume(string SKU)
    {
        Debug.Log("> > > (InApp) 'Consume' Consuming Purchase: " + SKU);
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(SKU);
    }

    public CTE.STORE_DETAILS GetItemInfo(string id)
    {
        CTE.STORE_DETAILS info;
        info = new CTE.STORE_DETAILS();

        // The none item returns an empty details struct without querying the store.
        if (id == KEY.InAPP_ITEM.none.ToString())
            return (info);

        // Details come from the cross-platform manager; an unknown id leaves description, currency
        // and price at their defaults.
        UM_InAppProduct prod = SA_Singleton<UM_InAppPurchaseManager>.Instance.GetProductById(id);
        if (prod != null)
        {
            info.descr = prod.Description;
            info.currency = prod.CurrencyCode;
            info.price = prod.ActualPrice;
        }

        return (info);
    }

           //   UNITY INTERFACE
    static bool _isInited;
    void Update()
    {
        // Checked every frame, so a purchase with no reply unblocks Purchase once the timeout
        // passes.
        if (processing && Time.time > timeout)
        {
            processing = false;
        }
    }


    static bool processing = false;
    static float timeout = 0;



    //    +++++++++++++++++++++++++++++
    //     METHODS FOR ANDROID
    //    +++++++++++++++++++++++++++++
    public void Init(INTRASERVICE.MyCallBack_InApp _delegateFunction)
    {
        // Init returns early only after billing setup has succeeded. Calls made before that
        // subscribe the handlers again.
        if (_isInited)
            return;
        delegateFunction = _delegateFunction;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
        SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();
        Debug.Log("* * * (InApp) 'Init' been Initialized ...");
    }
    static void OnBillingConnected(BillingResult result)
    {
        if (result.isSuccess)
        {
            // Ready is set as soon as billing connects, before product details arrive.
            _isInited = true;
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
            Debug.Log("> > > (InApp) 'OnBillingConnected' Connection OK: " + result.response + " " + result.message);
        }
        else
        {
            Debug.LogError("# > > (InApp) 'OnBillingConnected' Connection ERROR: " + result.response + " " + result.message);
        }
    }

    static void OnRetrieveProductsFinised(BillingResult result)
    {
        // This also clears processing, so a product-details result ends any pending purchase wait.
        processing = false;
        // The handler unsubscribes itself on its first result, so product details are handled only
        // once per Init.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

        if (result.isSuccess)
        {
            _isInited = true;
            Debug.Log("> > > (InApp) 'OnRetrieveProductsFinised' SUCESS, Billing init complete inventory contains: " + SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.Purchases.Count + " products");

            foreach (GoogleProductTemplate tpl in SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.Products)
            {
                Debug.Log("> > > (InApp) Item: " + tpl.Title + " -> " + tpl.OriginalJson);
            }
            delegateFunction(CTE.InAPP_CODE.INFO_RECEIVED, string.Empty);
        }
        else
        {
            Debug.LogError("# > > (InApp) 'OnRetrieveProductsFinised' ERROR: " + result.response + " " + result.message);
        }
    }
    static void OnProductPurchased(BillingResult result)
    {
        processing = false;
        if (result.isSuccess)
        {
            // The callback receives PURCHASE_OK before the receipt is sent to the server and
            // before the item is consumed.
            delegateFunction(CTE.InAPP_CODE.PURCHASE_OK, result.purchase.SKU);

            INTRASERVICE.Ajax_SendAppleRecpCheck(result.purchase.SKU, result.purchase.signature, result.purchase.originalJson);
            Debug.Log("> > > (InApp) 'OnProductPurchased' Purchased OK: " + result.response + " " + result.message);
            Debug.Log("> > > (InApp) Json:  " + result.purchase.originalJson);
            Debug.Log("> > > (InApp) signature: " + result.purchase.signature);

            // . . . . . . . . . . . . . . . Immediatelly consume:
            Consume(result.purchase.SKU);
        }
        else
        {
            delegateFunction(CTE.InAPP_CODE.PURCHASE_ERROR, result.purchase.SKU);
            Debug.LogError("# > > (InApp) 'OnProductPurchased' Product Purchase FAILED: " + result.response + " " + result.message);
        }
    }
    static void OnProductConsumed(BillingResult result)
    {
        if (result.isSuccess)
        {
            // Consumption is reported as its own PURCHASE_CONSUMED step after PURCHASE_OK.
            delegateFunction(CTE.InAPP_CODE.PURCHASE_CONSUMED, result.purchase.SKU);
            Debug.Log("> > > (InApp) 'OnProductConsumed' Consume OK: " + result.response + " " + result.message);
        }
        else
        {
            Debug.LogError("# > > (InApp) 'OnProductConsumed' Product Consume FAILED: " + result.response + " " + result.message);
        }
    }

    //    +++++++++++++++++++++++++++++
    //     METHODS FOR IOS
    //    +++++++++++++++++++++++++++++
    private void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        // The handler unsubscribes itself so the connection result is handled only once.
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
        if (result.isSuccess)
        {
            _isInited = true;
            delegateFunction(CTE.InAPP_CODE.INFO_RECEIVED, string.Empty);
            Debug.Log("> > > (InApp) 'OnBillingConnectFinishedAction' Connected OK");
        }
        else
        {
            Debug.Log("> > > (InApp) 'OnBillingConnectFinishedAction' FAILED to connect");
        }
    }
    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        processing = false;
        if (result.isSuccess)
        {
            _isInited = true;
            // Purchase Complete!
            // You can now send Reecpet to verification server
            Debug.Log("> > > (InApp) 'OnPurchaseFlowFinishedAction' received Event OK: " + result.product.ToString());
            // Success is not reported to the callback here; ApplePurchaseReply is the path in this
            // class that sends PURCHASE_OK for this flow.
            INTRASERVICE.Ajax_SendAppleRecpCheck(result.product.id, result.IOS_PurchaseInfo.Receipt, "");
        }
        else
        {
            Debug.Log("> > > (InApp) 'OnPurchaseFlowFinishedAction' received Event ERROR: " + result.product.ToString());
            delegateFunction(CTE.InAPP_CODE.PURCHASE_ERROR, result.product.id);
        }
    }

    /// <summary>
    /// Maps a reply status for a product to a callback code. DENIED is reported as PURCHASE_ERROR,
    /// and statuses not listed are ignored.
    /// </summary>
    public void ApplePurchaseReply(string product_id, CTE.InAPP_CODE sts)
    {
        switch (sts)
        {
            case CTE.InAPP_CODE.PURCHASE_OK:
                delegateFunction(CTE.InAPP_CODE.PURCHASE_OK, product_id);
                break;

            case CTE.InAPP_CODE.PURCHASE_DENIED:
                delegateFunction(CTE.InAPP_CODE.PURCHASE_ERROR, product_id);
                break;

            case CTE.InAPP_CODE.PURCHASE_ERROR:
                delegateFunction(CTE.InAPP_CODE.PURCHASE_OK, product_id);
                break;
        }
    }


}
