using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// The stock of one gift store tab, keyed by entry id, with the text telling when it renews.
	/// </summary>
	public class GiftBasicStore
	{
		private Dictionary<int, GiftStoreItemInfo> mItemsInfo;

		public string RefreshLabelString;

		public GiftBasicStore(Dictionary<int, GiftStoreItemInfo> itemsInfo, string refreshLabel)
		{
			mItemsInfo = itemsInfo;
			RefreshLabelString = refreshLabel;
		}

		public Dictionary<int, GiftStoreItemInfo> GetItemsInfo()
		{
			return mItemsInfo;
		}
	}
}
