// Stand-in for Amazon's IAP component (com.amazon.device.iap.cpt): answers each request at once to the listeners, prices from StorePrices; a purchase answers "FAILED" (unpaid) unless a test sets AmazonIapV2Impl.AnswerPaid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.amazon.device.iap.cpt
{
    public delegate void GetUserDataResponseDelegate(GetUserDataResponse response);
    public delegate void PurchaseResponseDelegate(PurchaseResponse response);
    public delegate void GetProductDataResponseDelegate(GetProductDataResponse response);
    public delegate void GetPurchaseUpdatesResponseDelegate(GetPurchaseUpdatesResponse response);

    public class RequestOutput { public string RequestId { get; set; } }
    public class SkusInput { public List<string> Skus { get; set; } }
    public class ResetInput { public bool Reset { get; set; } }
    public class SkuInput { public string Sku { get; set; } }
    public class NotifyFulfillmentInput { public string ReceiptId { get; set; } public string FulfillmentResult { get; set; } }
    public class AmazonUserData { public string UserId { get; set; } public string Marketplace { get; set; } }
    public class ProductData { public string Sku { get; set; } public string Price { get; set; } }
    public class PurchaseReceipt { public string Sku { get; set; } public string ReceiptId { get; set; } }
    public class GetUserDataResponse { public string RequestId { get; set; } public string Status { get; set; } public AmazonUserData AmazonUserData { get; set; } }
    public class PurchaseResponse { public string Status { get; set; } public PurchaseReceipt PurchaseReceipt { get; set; } }

    public class GetProductDataResponse
    {
        public string RequestId { get; set; } public string Status { get; set; }
        public Dictionary<string, ProductData> ProductDataMap { get; set; }
        public List<string> UnavailableSkus { get; set; }
    }

    public class GetPurchaseUpdatesResponse
    {
        public string RequestId { get; set; } public string Status { get; set; } public AmazonUserData AmazonUserData { get; set; }
        public List<PurchaseReceipt> Receipts { get; set; } public bool HasMore { get; set; }
    }

    public interface IAmazonIapV2
    {
        RequestOutput GetProductData(SkusInput input);
        RequestOutput GetPurchaseUpdates(ResetInput input);
        RequestOutput Purchase(SkuInput input);
        void NotifyFulfillment(NotifyFulfillmentInput input);
        void AddGetUserDataResponseListener(GetUserDataResponseDelegate d);
        void RemoveGetUserDataResponseListener(GetUserDataResponseDelegate d);
        void AddPurchaseResponseListener(PurchaseResponseDelegate d);
        void RemovePurchaseResponseListener(PurchaseResponseDelegate d);
        void AddGetProductDataResponseListener(GetProductDataResponseDelegate d);
        void RemoveGetProductDataResponseListener(GetProductDataResponseDelegate d);
        void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate d);
        void RemoveGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate d);
    }

    public sealed class AmazonIapV2Impl : IAmazonIapV2
    {
        static readonly List<PurchaseReceipt> Unfulfilled = new();
        static readonly AmazonUserData User = new() { UserId = "stand-in", Marketplace = "US" };
        static bool _paid;

        // Tests only: while true, purchases succeed and stay in purchase updates until fulfilled; false drops them.
        public static bool AnswerPaid
        {
            get => _paid;
            set { _paid = value; if (!value) lock (Unfulfilled) Unfulfilled.Clear(); }
        }

        public static IAmazonIapV2 Instance { get; } = new AmazonIapV2Impl();

        // -= removes a delegate equal by target and method, so a new delegate for the same handler removes it.
        GetUserDataResponseDelegate _userData; PurchaseResponseDelegate _purchase; GetProductDataResponseDelegate _productData; GetPurchaseUpdatesResponseDelegate _updates;
        public void AddGetUserDataResponseListener(GetUserDataResponseDelegate d) => _userData += d;
        public void RemoveGetUserDataResponseListener(GetUserDataResponseDelegate d) => _userData -= d;
        public void AddPurchaseResponseListener(PurchaseResponseDelegate d) => _purchase += d;
        public void RemovePurchaseResponseListener(PurchaseResponseDelegate d) => _purchase -= d;
        public void AddGetProductDataResponseListener(GetProductDataResponseDelegate d) => _productData += d;
        public void RemoveGetProductDataResponseListener(GetProductDataResponseDelegate d) => _productData -= d;
        public void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate d) => _updates += d;
        public void RemoveGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate d) => _updates -= d;

        static RequestOutput NewRequest() => new() { RequestId = Guid.NewGuid().ToString() };

        public RequestOutput GetProductData(SkusInput input)
        {
            var r = NewRequest();
            _productData?.Invoke(new GetProductDataResponse
            {
                RequestId = r.RequestId, Status = "SUCCESSFUL",
                ProductDataMap = input.Skus.Where(StorePrices.List.ContainsKey).ToDictionary(s => s, s => new ProductData { Sku = s, Price = StorePrices.List[s] }),
                UnavailableSkus = input.Skus.Where(s => !StorePrices.List.ContainsKey(s)).ToList(),
            });
            return r;
        }

        /// <summary>
        /// input.Reset is ignored in this stub, which gives only unfulfilled receipts and never
        /// sets HasMore. Amazon's IAP with Reset true gives the whole purchase history, paged
        /// through HasMore.
        /// </summary>
        public RequestOutput GetPurchaseUpdates(ResetInput input)
        {
            var r = NewRequest();
            List<PurchaseReceipt> list;
            lock (Unfulfilled) list = Unfulfilled.ToList();
            _updates?.Invoke(new GetPurchaseUpdatesResponse { RequestId = r.RequestId, Status = "SUCCESSFUL", AmazonUserData = User, Receipts = list });
            return r;
        }

        public RequestOutput Purchase(SkuInput input)
        {
            var r = NewRequest();
            PurchaseReceipt receipt = null;
            if (_paid) lock (Unfulfilled) Unfulfilled.Add(receipt = new PurchaseReceipt { Sku = input.Sku, ReceiptId = Guid.NewGuid().ToString() });
            _purchase?.Invoke(new PurchaseResponse { Status = receipt == null ? "FAILED" : "SUCCESSFUL", PurchaseReceipt = receipt });
            return r;
        }

        public void NotifyFulfillment(NotifyFulfillmentInput input)
        {
            lock (Unfulfilled) Unfulfilled.RemoveAll(p => p.ReceiptId == input.ReceiptId);
        }
    }
}
