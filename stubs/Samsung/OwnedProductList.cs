// Stand-in for the Samsung IAP SDK's OwnedProductList: the purchases owned.
using System.Collections.Generic;

namespace Samsung
{
    public class OwnedProductList
    {
        public List<PurchaseVo> results = new List<PurchaseVo>();
    }
}
