/*
 * Wraps OpenIAB billing for the Google Play store. Configured products are looked up by key for
 * requests and by Play Store SKU for store callbacks, and results reach the game through the
 * static productPurchased and productPurchaseRestored events. Start builds both lookup tables and
 * initializes OpenIAB. Billing support is then reported asynchronously and gates every call that
 * uses HasConnection. Store callbacks are attached only while the component is enabled, and
 * consumption takes two steps: a queued SKU is consumed after the next successful inventory query.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;
using System;
using System.Net;

public class InAppBridge : MonoBehaviour {

    [Serializable]
    public class product
    {
        public string key;
        public bool consumable;
        public string playStoreSku;
        public string samsungStoreSku;
    }

    public bool testMode;

    public List<product> productsList = new List<product>();  
    /// <summary>
    /// Maps product key to product; filled in Start.
    /// </summary>
    private Dictionary<string, product> products = new Dictionary<string, product>();
    /// <summary>
    /// Maps Play Store SKU to product. Callbacks that report a Sku resolve through this table, so
    /// an unknown SKU throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, product> productsStoreSkuDictionary = new Dictionary<string, product>();
    /// <summary>
    /// SKUs waiting to be consumed; the next successful inventory query drains and clears this
    /// list.
    /// </summary>
    private List<string> consumptionQueue = new List<string>();

    private string lastRequestedProductKey;  

    [HideInInspector]
    public bool billingSupported;   
    /// <summary>
    /// Set once the first successful inventory query has raised a restore for every owned purchase.
    /// </summary>
    [HideInInspector]
    public bool initialRestoreDone;
    private bool debugOn;
    public OnePF.Inventory inentory_openIAB;
    
    public static event Action<product> productPurchased;
    public static event Action<product> productPurchaseRestored;

    void OnEnable()
    {
        OpenIABEventManager.billingSupportedEvent += OnBillingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;       
        OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumeSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += OnConsumeFailedEvent;
    }

    void OnDisable()
    {
        OpenIABEventManager.billingSupportedEvent -= OnBillingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumeSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumeFailedEvent;
    }

    void Start()
    {
        products.Clear();
        // Dictionary.Add throws on a duplicate key, so every key and every Play Store SKU in
        // productsList must be distinct.
        for (int i = 0; i < productsList.Count; i++)
        {
            products.Add(productsList[i].key, productsList[i]);
        }
        productsStoreSkuDictionary.Clear();
        for (int i = 0; i < productsList.Count; i++)
        {
            productsStoreSkuDictionary.Add(productsList[i].playStoreSku, productsList[i]);
        }

        initOpenIAB();
    }

    /// <summary>
    /// Fails fast unless billing has been reported as supported. It then treats a successful DNS
    /// lookup of a public host as proof of connectivity; the lookup is synchronous and blocks the
    /// caller. notify decides whether the player sees a message on either failure.
    /// </summary>
    public bool HasConnection(bool notify = true)
    {
        if(!billingSupported)
        {
            if(notify)
            {
                Root.ins.notifier.notify("Billing currently not available.", 2.0f);
            }
            return false;
        }
        try
        {
            IPHostEntry i = Dns.GetHostEntry("www.google.com");
            return true;
        }
        catch
        {
            if (notify)
            {
                Root.ins.notifier.notify("Check your internet connection and try again.", 2.0f);
            }
            return false;
        }
    }

    public void queryInventory()
    {
        if(!HasConnection(false))
        {
            return;
        }

        // Asks about every configured product's Play Store SKU; the outcome arrives in
        // OnQueryInventorySucceededEvent or OnQueryInventoryFailedEvent.
        string[] arr = new string[productsList.Count];

        for (int i = 0; i < productsList.Count; i++)
        {
            arr[i] = productsList[i].playStoreSku;
        }

        OpenIAB.queryInventory(arr);
    }

    public void restorePurchases(string[] productKeys)
    {
        // Passes the given strings straight to the store query, without the connection check that
        // queryInventory makes.
        OpenIAB.queryInventory(productKeys);
    }

    public void purchase(string product_key)
    {
        if(!HasConnection(true))
        {
            return;
        }
        // An unknown product_key throws KeyNotFoundException here, before any store call is made.
        OpenIAB.purchaseProduct(products[product_key].playStoreSku);
        lastRequestedProductKey = product_key;
    }

    public void consume(string product_key)
    {
        if (!HasConnection(true))
        {
            return;
        }
        // Non-consumable products are ignored without a message.
        if(!products[product_key].consumable)
        {
            return;
        }

        // Consumption needs the Purchase object from a fresh inventory, so the SKU waits here
        // until the query succeeds.
        consumptionQueue.Add(products[product_key].playStoreSku);
        queryInventory();
    }

    public void purchaseSuccessfull(product _product)
    {   
        // At least one handler must be subscribed, since invoking the event with none throws
        // NullReferenceException.
        productPurchased.Invoke(_product);
    }

    public void purchaseRestored(product _product)
    {
        productPurchaseRestored.Invoke(_product);
    }
  
    void initOpenIAB()
    {
        string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        Options opt = new Options
		{
			checkInventoryTimeoutMs = 20000,
			discoveryTimeoutMs = 10000,
			checkInventory = false,
            verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING,
			prefferedStoreNames = new [] { OpenIAB_Android.STORE_GOOGLE },
			availableStoreNames = new [] { OpenIAB_Android.STORE_GOOGLE },
			storeKeys = new Dictionary<string, string> { {OpenIAB_Android.STORE_GOOGLE, key}},
			storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT
		};
		OpenIAB.init (opt);
    }

    public void switchTestMode(bool mode)
    {
        testMode = mode;
    }
	
	// This method is called once InAppBilling is connected
	void OnBillingSupportedEvent() {
        billingSupported = true;
	}

	// This method is called if InAppBilling is not supported
	void OnBillingNotSupportedEvent(string error) {
        billingSupported = false;
	}

	void OnPurchaseSucceededEvent(OnePF.Purchase purchase) {
        Root.ins.notifier.notify(Localizer.getString("PurchaseSuccessfull"), 2.0f);
        purchaseSuccessfull(productsStoreSkuDictionary[purchase.Sku]);
	}

	void OnPurchaseFailedEvent(int ank, string error) {
        // An "Already Owned" failure becomes a restore for each product whose SKU appears in the
        // error text. Other failures only show a message, which is more detailed when debugOn is
        // set.
        if(error.Contains("Already Owned"))
        {
            for (int i = 0; i < productsList.Count; i++)
            {
                if(error.Contains(productsList[i].playStoreSku))
                {
                    purchaseRestored(productsList[i]);
                }
            }            
        }
        else
        {
            if (debugOn)
            {
                Root.ins.notifier.notify("Purchase Failed: " + error, 5.0f);
            }
            else
            {
                Root.ins.notifier.notify(Localizer.getString("PurchaseFailed"), 2.0f);
            }
        }
        
	}

	void OnQueryInventorySucceededEvent(OnePF.Inventory inv) {       
        inentory_openIAB = inv;
		List<Purchase> itemList = inv.GetAllPurchases ();
		List<SkuDetails> skusDetails = inv.GetAllAvailableSkus ();

        if(debugOn)
        {
            Root.ins.notifier.notify(string.Format("queryInventorySucceededEvent. total purchases: {0},availSkus = {1}", itemList.Count, skusDetails.Count), 5.0f);
        }

        // Only the first successful query raises restores for owned purchases; later queries, such
        // as those after a consume, skip this step.
        if (!initialRestoreDone)
        {           
            for (int i = 0; i < itemList.Count; i++)
            {            
                purchaseRestored(productsStoreSkuDictionary[itemList[i].Sku]);
            }
            initialRestoreDone = true;
        }

        if(consumptionQueue.Count > 0)
        {
            for (int i = 0; i < consumptionQueue.Count; i++)
            {
                // Each queued SKU is looked up in the fresh inventory before it is consumed.
                OpenIAB.consumeProduct(inv.GetPurchase(consumptionQueue[i]));
            }
        }
        consumptionQueue.Clear();
	}

	void OnQueryInventoryFailedEvent(string error) {       
        if (debugOn)
        {
            Root.ins.notifier.notify("queryInventoryFailedEvent: " + error, 5.0f);
        }
        // Retries at once; queryInventory itself returns without querying while billing is
        // unsupported or the DNS lookup fails.
        queryInventory();
	}

	void OnConsumeSucceededEvent(Purchase purchase) {
        if (debugOn)
        {
            Root.ins.notifier.notify("consumePurchaseSucceededEvent: " + purchase, 5.0f);
        }
        // Re-queries so that inentory_openIAB reflects the consumed purchase.
        queryInventory();
	}

	void OnConsumeFailedEvent(string error) {
        if (debugOn)
        {
            Root.ins.notifier.notify("consumePurchaseFailedEvent: " + error, 5.0f);
        }  
        // For errors containing "6", retries consumption of each product whose SKU appears in the
        // text, using the inventory from the last successful query.
        if(error.Contains("6"))
        {
            for (int i = 0; i < productsList.Count; i++)
            {
                if(error.Contains(productsList[i].playStoreSku))
                {
                    OpenIAB.consumeProduct(inentory_openIAB.GetPurchase(productsList[i].playStoreSku));
                }
            }
        }
	}
}
