// Stand-in for the Samsung IAP SDK's PurchaseVo: one purchase.
namespace Samsung
{
    public class PurchaseVo
    {
        public string mPurchaseId;
        public string mConsumableYN;
    }
}
