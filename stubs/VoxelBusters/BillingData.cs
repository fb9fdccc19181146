// Stand-in for the native plug-in's billing data: products, transactions and settings, plain holders.
namespace VoxelBusters.NativePlugins
{
    public class BillingProduct
    {
        public string ProductIdentifier { get; set; }
        public bool IsConsumable { get; set; }
        public float Price { get; set; }
    }

    public class BillingTransaction
    {
        public string ProductIdentifier { get; set; }
        /// <summary>Null or empty when the transaction succeeded.</summary>
        public string Error { get; set; }
        public string RawPurchaseData { get; set; }
        public string TransactionReceipt { get; set; }
    }

    public class BillingSettings
    {
        public AndroidSettings Android = new AndroidSettings();

        public class AndroidSettings
        {
            public string PublicKey;
        }
    }
}
