/*
 * Runs the in-app store screen against the Amazon IAP v2 service. OnCreate picks a layout by
 * screen size, registers four response listeners and wires each buy button to record its SKU and
 * start a purchase. All results arrive later in the listeners. A product-data response writes
 * prices onto the buttons and marks the store initialized. Purchase and purchase-update responses
 * pass the SKU to HandlePurchase, which credits coins or unlocks the full version in Config and
 * PlayerHandler, saves, refreshes the screen through Update, and then reports the receipt as
 * fulfilled.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using com.amazon.device.iap.cpt;
using ExtensionMethods;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LogoQuiz3DAndroid
{
    [Activity(Label = "Store")]
    public class StoreAmazon : Activity
    {
        /// <summary>
        /// SKU of the most recent purchase started from this screen. PurchaseResponseEventHandler
        /// falls back to it when a response has no receipt. It stays empty until a buy button is
        /// tapped.
        /// </summary>
        private string _requestSKU = string.Empty;
        private TextView _status;
        private TextView _coinsAvailable;
        /// <summary>
        /// Set only by GetProductDataResponseEventHandler. While it is false, every OnResume sends
        /// the product-data and purchase-update requests again.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// These SKUs are shared by the buy buttons, the product-data request, SetButtonPrice and
        /// both purchase switches. They must match the store catalog exactly, or no switch case
        /// will match the SKUs that come back.
        /// </summary>
        public const string IAPFullVersion = "com.obtario.logoquiz3d.fullversion";
        public const string IAPCoins500 = "com.obtario.logoquiz3d.coins500";
        public const string IAPCoins1200 = "com.obtario.logoquiz3d.coins1200";
        public const string IAPCoins3000 = "com.obtario.logoquiz3d.coins3000";

        /// <summary>
        /// Created empty in OnCreate; nothing in this class adds entries to it.
        /// </summary>
        public Dictionary<string, string> RequestIds;

        private Button _buy500;
        private Button _buy1200;
        private Button _buy3000;
        private Button _buyFullversion;
        private LinearLayout _unlockFullVersion;
        private IAmazonIapV2 _iapService;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            // A window feature has to be requested before any content view is set, so this comes
            // before SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(bundle);
            RequestIds = new Dictionary<string, string>();
            
            // Extra-large screens get the wide layout locked to landscape, and all others get the
            // standard layout locked to portrait. Both layouts must define every id looked up
            // below, because the assignments that follow dereference the results.
            if (!this.IsXLargeScreen())
            {
                SetContentView(Resource.Layout.StoreView);
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            }
            else
            {
                SetContentView(Resource.Layout.StoreViewLargeSize);
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
            }

            _buy500 = FindViewById<Button>(Resource.Id.Buy500);
            _buy1200 = FindViewById<Button>(Resource.Id.Buy1200);
            _buy3000 = FindViewById<Button>(Resource.Id.Buy3000);
            _buyFullversion = FindViewById<Button>(Resource.Id.BuyFullVersion);
            
            _status = FindViewById<TextView>(Resource.Id.status);
            _coinsAvailable = FindViewById<TextView>(Resource.Id.coinsAvailable);
            _unlockFullVersion = FindViewById<LinearLayout>(Resource.Id.UnlockFullVersion);
            // The shared layout contains a reconnect button, but this store has no reconnect path,
            // so the button is disabled and removed from layout at once.
            var _reconnectButton = FindViewById<Button>(Resource.Id.reconnectButton);

            _status.Text = string.Empty;
            _reconnectButton.Enabled = false;
            _reconnectButton.Visibility = ViewStates.Gone;

            // Instantiate an IAP Service interface for making calls to the IAPv2 API.
            _iapService = AmazonIapV2Impl.Instance;

            // Set up the event handlers responding to the store requests.
            _iapService.AddGetUserDataResponseListener(new GetUserDataResponseDelegate(GetUserDataEventHandler));
            // Purchase results go to PurchaseResponseEventHandler. The other listeners take prices
            // and replayed purchases. The listeners are in place before OnResume sends its first
            // requests.
            _iapService.AddPurchaseResponseListener(new PurchaseResponseDelegate(PurchaseResponseEventHandler));
            _iapService.AddGetProductDataResponseListener(new GetProductDataResponseDelegate(GetProductDataResponseEventHandler));
            _iapService.AddGetPurchaseUpdatesResponseListener(new GetPurchaseUpdatesResponseDelegate(GetPurchaseUpdatesEventHandler));

            // The request id each button gets back is discarded. Responses are matched to
            // purchases only by SKU, through the receipt or _requestSKU.
            _buy500.Click += (sender, args) =>
            {
                SoundHandler.Play(SoundHandler.Sounds.Click);
                var requestId = InitiatePurchaseRequest(IAPCoins500);
            };
            
            _buy1200.Click += (sender, args) =>
            {
                SoundHandler.Play(SoundHandler.Sounds.Click);
                var requestId = InitiatePurchaseRequest(IAPCoins1200);
            };

            _buy3000.Click += (sender, args) =>
            {
                SoundHandler.Play(SoundHandler.Sounds.Click);
                var requestId = InitiatePurchaseRequest(IAPCoins3000);
            };

            _buyFullversion.Click += (sender, args) =>
            {
                SoundHandler.Play(SoundHandler.Sounds.Click);
                var requestId = InitiatePurchaseRequest(IAPFullVersion);
            };
        }

        /// <summary>
        /// Outside dev builds, this bumps the counter for the pack size: 500, 1200 or 3000, while
        /// any other value bumps none. In dev builds it zeroes all four counters instead. In both
        /// cases the coins are added to the balance and the purchased total, ads are flagged
        /// removed, the data is persisted and the screen refreshed. Example: numCoins 1200 with a
        /// balance of 40 gives a balance of 1240 and raises TotalInAppPurchase2 by one.
        /// </summary>
        public void CoinsPurchased(int numCoins)
        {
            if (!Config.IsDev)
            {
                if (numCoins == 500)
                {
                    Config.TotalInAppPurchase1++;
                }

                if (numCoins == 1200)
                {
                    Config.TotalInAppPurchase2++;
                }

                if (numCoins == 3000)
                {
                    Config.TotalInAppPurchase3++;
                }
            }
            else
            {
                Config.TotalInAppPurchase1 = 0;
                Config.TotalInAppPurchase2 = 0;
                Config.TotalInAppPurchase3 = 0;
                Config.TotalInAppPurchase4 = 0;
            }

            Config.IsAdRemoved = true;
            SoundHandler.Play(SoundHandler.Sounds.Coins);
            PlayerHandler.Instance.Coins += Convert.ToInt32(numCoins);
            Config.TotalPurchasedCoins += Convert.ToInt32(numCoins);
            // The save and flush happen before Update, so the balance on screen has already been
            // persisted.
            Config.Save();
            Storage.Flush();
            Update();
        }

        /// <summary>
        /// Maps a coin SKU to its pack size, credits it and fills that amount into the BoughtCoins
        /// status format. Any other SKU, including the full version, changes nothing.
        /// </summary>
        public void CreditConsumable(string sku)
        {
            switch (sku)
            {
                case IAPCoins500:
                    CoinsPurchased(500);
                    _status.Text = string.Format(GetString(Resource.String.BoughtCoins), 500);
                    break;
                case IAPCoins1200:
                    _status.Text = string.Format(GetString(Resource.String.BoughtCoins), 1200);
                    CoinsPurchased(1200);
                    break;
                case IAPCoins3000:
                    _status.Text = string.Format(GetString(Resource.String.BoughtCoins), 3000);
                    CoinsPurchased(3000);
                    break;
            }
        }

        /// <summary>
        /// Credits the purchased item to the user upon successful purchase.
        /// </summary>
        /// <param name="sku">SKU of the purchased item</param>
        public void HandlePurchase(string sku)
        {
            // Coin SKUs go through CreditConsumable. The full version is granted only while
            // Config.IsFullVersion is false, so an ALREADY_PURCHASED response or a replayed
            // receipt grants nothing a second time. An unknown or empty SKU credits nothing but
            // still reaches the stats step below.
            switch (sku)
            {
                case IAPCoins500:
                    CreditConsumable(sku);
                    break;
                case IAPCoins1200:
                    CreditConsumable(sku);
                    break;
                case IAPCoins3000:
                    CreditConsumable(sku);
                    break;
                case IAPFullVersion:
                    if (!Config.IsFullVersion)
                    {
                        // Unlocking grants 250 bonus coins and removes ads. It sets the fourth
                        // counter to 1 instead of incrementing it, because this branch runs at
                        // most once per install.
                        PlayerHandler.Instance.Coins += 250;
                        Config.TotalPurchasedCoins += Convert.ToInt32(250);
                        Config.IsFullVersion = true;
                        Config.IsAdRemoved = true;
                        Config.TotalInAppPurchase4 = 1;
                        Config.Save();
                        Storage.Flush();
                        SoundHandler.Play(SoundHandler.Sounds.Coins);

                        _status.Text = GetString(Resource.String.UnlockedFullVersion);
                        Update();
                    }
                    break;
            }

            // Outside dev builds, every call posts the online stats and an analytics event
            // carrying the SKU, whether or not anything was credited.
            if (!Config.IsDev)
            {
                // update online highscore
                OnlineStats.InsertWebService(0);
                Analytics.TrackEvent("Amazon Store purchase", new Dictionary<string, string> {{"SKU", sku} });
            }


        }

        /// <summary>
        /// Once the full version is owned, this hides the unlock panel; it never shows it again.
        /// The balance uses the invariant culture, so the digits are not localized.
        /// </summary>
        public void Update()
        {
            if (Config.IsFullVersion)
            {
                _unlockFullVersion.Visibility = ViewStates.Gone;
            }

            _coinsAvailable.Text = PlayerHandler.Instance.Coins.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Until the store is initialized, requests the product data and checks for purchases that haven't been fulfilled.
        /// </summary>
        protected override void OnResume()
        {
            Update();
            if (!_isInitialized)
            {
                // Get product data for known SKUs
                var skus = new SkusInput();
                // The same four SKUs are asked for their prices. A SKU that does not come back
                // keeps its label from the layout, because SetButtonPrice runs only for products
                // that are returned.
                skus.Skus = new List<string>(new[]
                {
                    IAPCoins500, IAPCoins1200, IAPCoins3000, IAPFullVersion
                });
                var requestGetProductResponse = _iapService.GetProductData(skus);
                var getProductRequestId = requestGetProductResponse.RequestId;

                // Check for purchases that haven't been fulfilled
                var resetRequest = new ResetInput();
                // With Reset set to false, the service returns receipts since the last sync
                // instead of the whole purchase history.
                resetRequest.Reset = false;
                var requestGetPurchaseUpdatesResponse = _iapService.GetPurchaseUpdates(resetRequest);
            }

            base.OnResume();
        }

        /// <summary>
        /// Handles the response to a user data request.
        /// </summary>
        private void GetUserDataEventHandler(GetUserDataResponse args)
        {
            // The user data is read into locals only; none of it is stored or shown.
            var requestId = args.RequestId;
            var amazonUserId = args.AmazonUserData.UserId;
            var marketPlace = args.AmazonUserData.Marketplace;
            var status = args.Status;
        }

        /// <summary>
        /// Credits a successful purchase and notifies Amazon that the item is fulfilled.
        /// </summary>
        private void PurchaseResponseEventHandler(PurchaseResponse args)
        {
            // FAILED and NOT_SUPPORTED end handling with no credit and no status text. Every other
            // status goes on to the SKU lookup.
            var status = args.Status;
            string sku = string.Empty;
            switch (status)
            {
                case "FAILED":
                case "NOT_SUPPORTED":
                    return;
            }

            // The receipt's SKU is preferred. Without a receipt, the last SKU set by
            // InitiatePurchaseRequest is used. That SKU is empty if no buy button was tapped in
            // this activity, and HandlePurchase then credits nothing.
            if (args.PurchaseReceipt != null)
            {
                sku = args.PurchaseReceipt.Sku;
            }
            else
            {
                sku = _requestSKU;
            }

            switch (status)
            {
                // ALREADY_PURCHASED is credited exactly like SUCCESSFUL, and HandlePurchase's
                // IsFullVersion check stops a second unlock. Fulfillment can be reported only when
                // a receipt id exists. Any other status ends here with nothing credited.
                case "SUCCESSFUL":
                case "ALREADY_PURCHASED":
                    HandlePurchase(sku);

                    // Notify Amazon that you have successfully fulfilled the purchase
                    if (args.PurchaseReceipt != null)
                    {
                        var notifyFulfillmentRequest = new NotifyFulfillmentInput();
                        notifyFulfillmentRequest.ReceiptId = args.PurchaseReceipt.ReceiptId;
                        notifyFulfillmentRequest.FulfillmentResult = "FULFILLED";
                        _iapService.NotifyFulfillment(notifyFulfillmentRequest);
                    }
                    break;
            }
        }

        /// <summary>
        /// Gets product information for SKUs, which must be done before users can purchase items.
        /// </summary>
        private void GetProductDataResponseEventHandler(GetProductDataResponse args)
        {
            // Only ProductDataMap is used. The request id, the unavailable SKUs and the status are
            // read but ignored, so any response that reaches the end of the loop marks the store
            // initialized.
            var requestId = args.RequestId;
            var products = args.ProductDataMap;
            var unavailableSkus = args.UnavailableSkus;
            var status = args.Status;

            foreach (var product in products)
            {
                SetButtonPrice(product.Value.Sku, product.Value.Price);
            }

            _isInitialized = true;
        }

        /// <summary>
        /// Handles the status of an asynchronous getPurchaseUpdates request and calls HandlePurchase() for each item purchased.
        /// </summary>
        private void GetPurchaseUpdatesEventHandler(GetPurchaseUpdatesResponse args)
        {
            // Each receipt in a SUCCESSFUL page is credited through HandlePurchase, and then its
            // receipt id is reported as fulfilled.
            var status = args.Status;
            switch (status)
            {
                case "SUCCESSFUL":
                    foreach (var item in args.Receipts)
                    {
                        HandlePurchase(item.Sku);

                        // Notify Amazon that you have successfully fulfilled the purchase
                        var notifyFulfillmentRequest = new NotifyFulfillmentInput();
                        notifyFulfillmentRequest.ReceiptId = item.ReceiptId;
                        notifyFulfillmentRequest.FulfillmentResult = "FULFILLED";
                        _iapService.NotifyFulfillment(notifyFulfillmentRequest);
                    }

                    // When HasMore is set, the next request is sent, and its response comes back
                    // into this same handler. Pages are therefore handled one response at a time
                    // until HasMore is false.
                    if (args.HasMore)
                    {
                        // If there are additional receipts, send a request for the next page.
                        var resetRequest = new ResetInput();
                        resetRequest.Reset = false;
                        _iapService.GetPurchaseUpdates(resetRequest);
                    }
                    break;
                // A FAILED page leaves all state unchanged, and so does any status not listed.
                case "FAILED":
                    break;
            }

            // These values are read but not used.
            var requestId = args.RequestId;
            var amazonUserId = args.AmazonUserData.UserId;
            var marketPlace = args.AmazonUserData.Marketplace;
        }

        // Unregister event handlers
        protected override void OnDestroy()
        {
            // The four listeners are removed after the base call. Each is passed as a new delegate
            // wrapping the same handler method that was added in OnCreate.
            base.OnDestroy();
            _iapService.RemoveGetUserDataResponseListener(new GetUserDataResponseDelegate(GetUserDataEventHandler));
            _iapService.RemovePurchaseResponseListener(new PurchaseResponseDelegate(PurchaseResponseEventHandler));
            _iapService.RemoveGetProductDataResponseListener(new GetProductDataResponseDelegate(GetProductDataResponseEventHandler));
            _iapService.RemoveGetPurchaseUpdatesResponseListener(new GetPurchaseUpdatesResponseDelegate(GetPurchaseUpdatesEventHandler));
        }

        /// <summary>
        /// Stores the SKU for the no-receipt fallback in PurchaseResponseEventHandler before asking
        /// the service to purchase. Returns the request id from the service.
        /// </summary>
        private string InitiatePurchaseRequest(string sku)
        {
            this._requestSKU = sku;
            var input = new SkuInput();
            input.Sku = sku;
            var purchaseReq = _iapService.Purchase(input);
            return purchaseReq.RequestId;
        }

        /// <summary>
        /// The label is the localized buy text followed by the store's price string in parentheses.
        /// For example, price "$0.99" gives the BuyCoins text plus " ($0.99)". An unknown SKU
        /// leaves every button unchanged.
        /// </summary>
        public void SetButtonPrice(string sku, string price)
        {
            switch (sku)
            {
                case IAPCoins500:
                    _buy500.Text = GetString(Resource.String.BuyCoins) + " (" + price + ")";
                    break;
                case IAPCoins1200:
                    _buy1200.Text = GetString(Resource.String.BuyCoins) + " (" + price + ")";
                    break;
                case IAPCoins3000:
                    _buy3000.Text = GetString(Resource.String.BuyCoins) + " (" + price + ")";
                    break;
                case IAPFullVersion:
                    _buyFullversion.Text = GetString(Resource.String.BuyFullVersion) + " (" + price + ")";
                    break;
            }
        }
    }
}
