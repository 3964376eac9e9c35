/*
 * Runs the in-app store screen against Google Play through the InAppBilling plugin. OnCreate loads
 * the layout and awaits RefreshInventory before attaching any click handlers. That step connects,
 * writes localized prices onto the buttons and replays owned purchases through HandlePurchase; if
 * it fails, the buy buttons are hidden and a reconnect button retries. Each buy click connects,
 * purchases, credits the item, consumes coin packs so they can be bought again, and refreshes the
 * balance with UpdateUI. Each billing method connects on its own and disconnects in a finally
 * block.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ExtensionMethods;
using Microsoft.AppCenter.Analytics;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace LogoQuiz3DAndroid
{
    [Activity(Label = "Store")]
    public class StoreGoogle : Activity
    {
        /// <summary>
        /// Created empty in OnCreate. Prices are written straight onto the button labels, so
        /// nothing here fills this list.
        /// </summary>
        private IList<InAppBillingProduct> _products;
        private TextView _status;
        private TextView _coinsAvailable;
        private Button _buy500;
        private Button _buy1200;
        private Button _buy3000;
        private Button _buyFullversion;
        private Button _reconnectButton;
        private LinearLayout _unlockFullVersion;

        /// <summary>
        /// An override of a void lifecycle method, so it must be async void. Everything after the
        /// awaited inventory load, including the analytics event and the buy handlers, runs only
        /// once loading finishes, so taps on a buy button before then do nothing.
        /// </summary>
        protected override async void OnCreate(Android.OS.Bundle bundle)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(bundle);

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
            _reconnectButton = FindViewById<Button>(Resource.Id.reconnectButton);
            _products = new List<InAppBillingProduct>();

            await RefreshInventory();

            // Retrying runs the whole inventory load again, and with it the button visibility
            // logic.
            _reconnectButton.Click += async (sender, args) =>
            {
                await RefreshInventory();
            };

            if (!Config.IsDev)
            {
                Analytics.TrackEvent("Google Store", new Dictionary<string, string> { { "Action", "Opened Store" } });
            }

            _buy500.Click += async (sender, args) =>
            {
                SoundHandler.Play(SoundHandler.Sounds.Click);
                // The result is discarded. Status text and balance are updated inside
                // HandlePurchase and SendBuyRequest.
                bool success = await SendBuyRequest("com.obtario.logoquiz3d.coins500");
            };

            _buy1200.Click += async (sender, args) =>
            {
                SoundHandler.Play(SoundHandler.Sounds.Click);
                bool success = await SendBuyRequest("com.obtario.logoquiz3d.coins1200");
            };

            _buy3000.Click += async (sender, args) =>
            {
                SoundHandler.Play(SoundHandler.Sounds.Click);
                bool success = await SendBuyRequest("com.obtario.logoquiz3d.coins3000");
            };

            _buyFullversion.Click += async (sender, args) =>
            {
                SoundHandler.Play(SoundHandler.Sounds.Click);
                bool success = await SendBuyRequest("com.obtario.logoquiz3d.fullversion");
            };
        }

        /// <summary>
        /// Success shows the four buy buttons and hides the reconnect button. Failure shows the
        /// can't-connect text, makes the reconnect button visible and enabled, and sets the buy
        /// buttons to Invisible, which keeps their layout space.
        /// </summary>
        private async Task RefreshInventory()
        {
            bool success = await GetInventory();

            if (success)
            {
                Console.WriteLine("Store connected");
                _status.Text = string.Empty;
                _reconnectButton.Enabled = false;
                _reconnectButton.Visibility = ViewStates.Gone;
                _buy500.Visibility = ViewStates.Visible;
                _buy1200.Visibility = ViewStates.Visible;
                _buy3000.Visibility = ViewStates.Visible;
                _buyFullversion.Visibility = ViewStates.Visible;
            }
            else
            {
                _status.Text = GetString(Resource.String.storeCantConnect);
                _reconnectButton.Enabled = true;
                _reconnectButton.Visibility = ViewStates.Visible;
                _buy500.Visibility = ViewStates.Invisible;
                _buy1200.Visibility = ViewStates.Invisible;
                _buy3000.Visibility = ViewStates.Invisible;
                _buyFullversion.Visibility = ViewStates.Invisible;
            }
        }

        protected override void OnDestroy()
        {
            if (!Config.IsDev)
            {
                Analytics.TrackEvent("Google Store", new Dictionary<string, string> { { "Action", "Closed Store" } });
            }
            base.OnDestroy();
        }

        /// <summary>
        /// UpdateUI runs before base.OnResume, so the balance is current each time the screen comes
        /// back.
        /// </summary>
        protected override void OnResume()
        {
            UpdateUI();
            base.OnResume();
        }

        /// <summary>
        /// Shows the balance in the invariant culture. Once the full version is owned it hides the
        /// unlock panel, and it never shows the panel again.
        /// </summary>
        private void UpdateUI()
        {
            _coinsAvailable.Text = PlayerHandler.Instance.Coins.ToString(CultureInfo.InvariantCulture);
            if (Config.IsFullVersion)
            {
                _unlockFullVersion.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Replays every owned in-app item, whatever its state, through HandlePurchase with
        /// isTracked false. That flag matters only in the full-version branch; coin packs are
        /// credited and consumed the same way as new purchases.
        /// </summary>
        private async Task LoadPurchasedItems()
        {
            var billing = CrossInAppBilling.Current;

            try
            {
                var connected = await billing.ConnectAsync();
                if (connected)
                {
                    var purchasedItems = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
                    var l = purchasedItems.ToList();

                    foreach (var item in l)
                    {
                        // The purchase state is only logged; an item in any state is still handed
                        // to HandlePurchase.
                        if (item.State == PurchaseState.Purchased)
                        {
                            Console.WriteLine("purchased");
                        }

                        System.Console.WriteLine("old inapp purchase: " + item.ProductId);

                        await HandlePurchase(item, billing, false);
                    }

                    // The balance is refreshed once, after all items are handled. Exceptions
                    // return without a UI update, and the finally block still disconnects.
                    UpdateUI();
                    return;
                }
            }
            catch (InAppBillingPurchaseException)
            {
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// Returns false when billing is unsupported, the connection fails, product info is null or
        /// any exception is thrown. Otherwise it returns true.
        /// </summary>
        private async Task<bool> GetInventory()
        {
            bool success = true;

            if (!CrossInAppBilling.IsSupported)
            {
                return false;
            }

            var billing = CrossInAppBilling.Current;

            try
            {
                var connected = await billing.ConnectAsync();
                if (!connected)
                {
                    return false;
                }

                // These ids must match the strings in the buy handlers and the HandlePurchase
                // switch.
                string[] productIds = { "com.obtario.logoquiz3d.coins500", "com.obtario.logoquiz3d.coins1200", "com.obtario.logoquiz3d.coins3000", "com.obtario.logoquiz3d.fullversion" };
                var itemInformation = await billing.GetProductInfoAsync(ItemType.InAppPurchase, productIds);

                // A null result puts the error text on all four buttons. The finally block still
                // disconnects.
                if (itemInformation == null)
                {
                    _buy500.Text = GetString(Resource.String.errorGettingInfo);
                    _buy1200.Text = GetString(Resource.String.errorGettingInfo);
                    _buy3000.Text = GetString(Resource.String.errorGettingInfo);
                    _buyFullversion.Text = GetString(Resource.String.errorGettingInfo);
                    return false;
                }

                // A product missing from the result keeps its label from the layout.
                foreach (var item in itemInformation)
                {
                    switch (item.ProductId)
                    {
                        case "com.obtario.logoquiz3d.coins500":
                            _buy500.Text = GetString(Resource.String.BuyCoins) + " (" + item.LocalizedPrice + ")";
                            break;
                        case "com.obtario.logoquiz3d.coins1200":
                            _buy1200.Text = GetString(Resource.String.BuyCoins) + " (" + item.LocalizedPrice + ")";
                            break;
                        case "com.obtario.logoquiz3d.coins3000":
                            _buy3000.Text = GetString(Resource.String.BuyCoins) + " (" + item.LocalizedPrice + ")";
                            break;
                        case "com.obtario.logoquiz3d.fullversion":
                            _buyFullversion.Text = GetString(Resource.String.BuyFullVersion) + " (" + item.LocalizedPrice + ")";
                            break;
                    }
                }

                // Owned purchases are replayed while this method's connection is still open.
                // LoadPurchasedItems catches its own exceptions, so a failure there does not make
                // this method return false.
                await LoadPurchasedItems();
            }
            catch (InAppBillingPurchaseException)
            {
                success = false;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
            return success;
        }

        // Buy
        private async Task<bool> SendBuyRequest(string sku)
        {
            // Result is true only when the purchase comes back Purchased and HandlePurchase
            // returns true. A null purchase, or one in any other state, gives false. The analytics
            // click is logged before the support check, so it is logged even when billing is
            // unsupported.
            bool success = true;

            if (!Config.IsDev)
            {
                Analytics.TrackEvent("Google Store", new Dictionary<string, string> { { "Clicked buy", sku } });
            }

            if (!CrossInAppBilling.IsSupported)
            {
                return false;
            }

            var billing = CrossInAppBilling.Current;

            try
            {
                var connected = await billing.ConnectAsync();
                if (!connected)
                {
                    return false;
                }

                var purchasedItem = await billing.PurchaseAsync(sku, ItemType.InAppPurchase);
                if (purchasedItem != null)
                {
                    if (purchasedItem.State == PurchaseState.Purchased)
                    {
                        // UpdateUI refreshes the balance before returning. The full-version branch
                        // of HandlePurchase sets the status text but does not call UpdateUI
                        // itself.
                        success = await HandlePurchase(purchasedItem, billing, true);
                        UpdateUI();
                        return success;
                    }
                }

                success = false;
            }
            catch (InAppBillingPurchaseException pur)
            {
                // Every caught purchase error ends in false after the finally block disconnects.
                // Errors outside the four listed kinds return from inside the catch block.
                string errorMessage = string.Empty;
                switch (pur.PurchaseError)
                {
                    case PurchaseError.AppStoreUnavailable:
                        errorMessage = "Currently the app store seems to be unavailble. Try again later.";
                        break;
                    case PurchaseError.BillingUnavailable:
                        errorMessage = "Billing seems to be unavailable, please try again later.";
                        break;
                    case PurchaseError.PaymentInvalid:
                        errorMessage = "Payment seems to be invalid, please try again.";
                        break;
                    case PurchaseError.PaymentNotAllowed:
                        errorMessage = "Payment does not seem to be enabled/allowed, please try again.";
                        break;
                }

                if (string.IsNullOrWhiteSpace(errorMessage))
                    return false;

                success = false;
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
            return success;
        }

        /// <summary>
        /// The &amp; operator evaluates both operands. Counters go up only for a tracked purchase
        /// in a non-dev build. Otherwise all four counters, including the full-version one, are
        /// reset to 0. Example: numCoins 3000, IsDev false and isTracked true raise
        /// TotalInAppPurchase3 by one and the balance by 3000.
        /// </summary>
        private void CoinsPurchased(int numCoins, bool isTracked)
        {
            if (!Config.IsDev & isTracked)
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
            Config.Save();
            Storage.Flush();
            UpdateUI();
        }

        /// <summary>
        /// Coins are credited before the purchase is consumed, and the consume result is returned.
        /// A false return for a coin pack can therefore mean the coins were credited but
        /// consumption failed. The analytics event is sent for replayed purchases as well.
        /// </summary>
        public async Task<bool> HandlePurchase(InAppBillingPurchase purchasedItem, IInAppBilling billing, bool isTracked)
        {
            if (!Config.IsDev)
            {
                Analytics.TrackEvent("Google Store", new Dictionary<string, string> { { "Purchased!", purchasedItem.ProductId } });
            }

            System.Console.WriteLine("Handle purchase");
            switch (purchasedItem.ProductId)
            {
                case "com.obtario.logoquiz3d.coins500":
                    CoinsPurchased(500, true);
                    _status.Text = string.Format(GetString(Resource.String.BoughtCoins), 500);
                    // Consume purchases so the customers can buy the product again.
                    bool success = await CrossInAppBilling.Current.ConsumePurchaseAsync(purchasedItem.ProductId, purchasedItem.PurchaseToken);
                    return success;
                case "com.obtario.logoquiz3d.coins1200":
                    CoinsPurchased(1200, true);
                    _status.Text = string.Format(GetString(Resource.String.BoughtCoins), 1200);
                    // Consume purchases so the customers can buy the product again.
                    bool success2 = await CrossInAppBilling.Current.ConsumePurchaseAsync(purchasedItem.ProductId, purchasedItem.PurchaseToken);
                    return success2;
                case "com.obtario.logoquiz3d.coins3000":
                    CoinsPurchased(3000, true);
                    _status.Text = string.Format(GetString(Resource.String.BoughtCoins), 3000);
                    // Consume purchases so the customers can buy the product again.
                    bool success3 = await CrossInAppBilling.Current.ConsumePurchaseAsync(purchasedItem.ProductId, purchasedItem.PurchaseToken);
                    return success3;
                case "com.obtario.logoquiz3d.fullversion":
                    // The full version unlocks only once. It grants 250 coins and removes ads
                    // without adding to TotalPurchasedCoins. The method returns true whether the
                    // item was newly unlocked or already owned.
                    if (!Config.IsFullVersion)
                    {
                        PlayerHandler.Instance.Coins += 250;
                        Config.IsFullVersion = true;
                        Config.IsAdRemoved = true;

                        // Only purchases made now set the fourth counter; replayed ones leave it
                        // unchanged.
                        if (isTracked)
                        {
                            Config.TotalInAppPurchase4 = 1;
                        }

                        Config.Save();
                        Storage.Flush();
                        SoundHandler.Play(SoundHandler.Sounds.Coins);

                        _status.Text = GetString(Resource.String.UnlockedFullVersion);
                    }

                    return true;

                // An unknown product id credits nothing and returns false, so SendBuyRequest
                // reports failure.
                default:
                    return false;
            }
        }
    }
}
