// Stand-in for Plugin.InAppBilling: prices from StorePrices; a purchase is unpaid (PurchaseAsync throws InAppBillingPurchaseException with PurchaseError.UserCancelled; nothing owned) unless a test sets CrossInAppBilling.AnswerPaid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public enum ItemType { InAppPurchase }
    public enum PurchaseState { Purchased }
    public enum PurchaseError { AppStoreUnavailable, BillingUnavailable, PaymentInvalid, PaymentNotAllowed, UserCancelled }
    public class InAppBillingProduct { public string ProductId { get; set; } public string LocalizedPrice { get; set; } }
    public class InAppBillingPurchase { public string ProductId { get; set; } public string PurchaseToken { get; set; } public PurchaseState State { get; set; } }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(PurchaseError error) : base(error.ToString()) => PurchaseError = error;
        public PurchaseError PurchaseError { get; }
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync();
        Task DisconnectAsync();
        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);
        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType);
        Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken);
    }

    public static class CrossInAppBilling
    {
        static readonly Billing Store = new();
        static bool _paid;

        // Tests only: while true, purchases are paid and owned until consumed; false drops what is owned.
        public static bool AnswerPaid
        {
            get => _paid;
            set { _paid = value; if (!value) lock (Store.Owned) Store.Owned.Clear(); }
        }

        public static bool IsSupported => true;
        public static IInAppBilling Current => Store;

        sealed class Billing : IInAppBilling
        {
            internal readonly List<InAppBillingPurchase> Owned = new();

            /// <summary>
            /// Always reports a connection without reaching a store, whereas the plugin's own
            /// ConnectAsync returns false when the billing service can't be reached.
            /// </summary>
            public Task<bool> ConnectAsync() => Task.FromResult(true);
            public Task DisconnectAsync() => Task.CompletedTask;

            /// <summary>
            /// Prices come from the fixed StorePrices list, unknown ids are dropped and itemType is
            /// ignored, whereas the plugin asks the store.
            /// </summary>
            public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds) =>
                Task.FromResult<IEnumerable<InAppBillingProduct>>(productIds.Where(StorePrices.List.ContainsKey)
                    .Select(id => new InAppBillingProduct { ProductId = id, LocalizedPrice = StorePrices.List[id] }).ToList());

            public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
            {
                lock (Owned) return Task.FromResult<IEnumerable<InAppBillingPurchase>>(Owned.ToList());
            }

            public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType)
            {
                if (!_paid) return Task.FromException<InAppBillingPurchase>(new InAppBillingPurchaseException(PurchaseError.UserCancelled));
                var p = new InAppBillingPurchase { ProductId = productId, PurchaseToken = Guid.NewGuid().ToString(), State = PurchaseState.Purchased };
                lock (Owned) Owned.Add(p);
                return Task.FromResult(p);
            }

            public Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken)
            {
                lock (Owned) return Task.FromResult(Owned.RemoveAll(p => p.ProductId == productId && p.PurchaseToken == purchaseToken) > 0);
            }
        }
    }
}
