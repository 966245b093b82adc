// Stand-in for Unity IAP (billing): the app store behind IAPButton. It knows the products the host lists with
// their prices and answers every purchase unpaid; only a test's own call may set answerPaid to let it pay.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        private static readonly Dictionary<string, ProductMetadata> catalogue = new Dictionary<string, ProductMetadata>();
        private static int orders;

        // Set only by tests: the store then takes the payment.
        public static bool answerPaid;

        // The store's product list (what the store console holds): id, price and currency.
        public static void AddProduct(string productId, decimal price, string isoCurrencyCode)
        {
            catalogue[productId] = new ProductMetadata(price, isoCurrencyCode);
        }

        // Asks the store to sell productId; false with the reason when it does not.
        internal static bool Buy(string productId, out Product product, out PurchaseFailureReason reason)
        {
            ProductMetadata metadata;
            if (productId == null || !catalogue.TryGetValue(productId, out metadata))
            {
                product = new Product(new ProductMetadata(0m, string.Empty), null);
                reason = PurchaseFailureReason.ProductUnavailable;
                Debug.Log("[Store] " + productId + ": no such product");
                return false;
            }
            if (!answerPaid)
            {
                product = new Product(metadata, null);
                reason = PurchaseFailureReason.PaymentDeclined;
                Debug.Log("[Store] " + productId + ": not paid");
                return false;
            }

            orders++;
            string token = "token-" + orders;
            string json = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "orderId", "GPA." + orders.ToString("0000") },
                { "productId", productId },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "purchaseToken", token }
            });
            string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json)));
            string payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "json", json }, { "signature", signature } });
            string receipt = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "Store", "GooglePlay" },
                { "TransactionID", token },
                { "Payload", payload }
            });
            product = new Product(metadata, receipt);
            reason = PurchaseFailureReason.PaymentDeclined;
            Debug.Log("[Store] " + productId + ": paid " + metadata.localizedPrice + " " + metadata.isoCurrencyCode);
            return true;
        }
    }
}
