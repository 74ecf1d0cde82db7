// Stand-in for the Samsung In-App Purchase SDK.
using System;

namespace Samsung
{
    // Nothing is ever paid or owned. A payment answers with no purchase (null), the owned list is
    // empty, and consuming does nothing.
    public class SamsungIAP
    {
        static readonly SamsungIAP instance = new SamsungIAP();

        public static SamsungIAP Instance
        {
            get { return instance; }
        }

        public void Init()
        {
        }

        public void StartPayment(string itemId, string passThroughParam, Action<PurchaseVo> onPayment)
        {
            if (onPayment != null) onPayment(null);
        }

        public void GetOwnedList(ItemType itemType, Action<OwnedProductList> onOwnedList)
        {
            if (onOwnedList != null) onOwnedList(new OwnedProductList());
        }

        public void ConsumePurchasedItems(string purchaseIds, Action onConsumed)
        {
        }
    }
}
