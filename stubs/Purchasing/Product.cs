// Stand-in for Unity IAP (billing): a store product as a purchase hands it back, with its price data and, once
// paid, the store's receipt.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(ProductMetadata metadata, string receipt)
        {
            this.metadata = metadata;
            this.receipt = receipt;
        }

        public ProductMetadata metadata { get; private set; }

        // Unity IAP's receipt JSON: Store, TransactionID, and Payload, a JSON string with the purchase json and its signature.
        public string receipt { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(decimal localizedPrice, string isoCurrencyCode)
        {
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }

        public decimal localizedPrice { get; private set; }

        public string isoCurrencyCode { get; private set; }
    }
}
