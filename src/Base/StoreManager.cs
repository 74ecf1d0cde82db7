using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Store module state: the VIP levels whose daily gift bag was bought, the current daily gift
    /// store index, and purchase counts per store and item.
    /// </summary>
    public class StoreManager : IBaseManager
    {
        private static StoreManager instance_ = null;

        public List<int> HasBuyDayGiftBagLevel = new List<int>();

        /// <summary>
        /// Store type to (item index to purchases).
        /// </summary>
        public Dictionary<int, Dictionary<int, int>> mBuyItemCountList = new Dictionary<int, Dictionary<int, int>>();

        private Dictionary<int, Dictionary<int, int>> mHsItemBuyCountMap = new Dictionary<int, Dictionary<int, int>>();
        private int mCurDailyGiftStoreIndex;

        private const string DAILY_MALL_GIFT_CONFIG_PATH = "GameConfigDailyMallGift";
        private const string MALL_ITEM_NAME_ICON_CONFIG_PATH = "GameConfigMallItemNameIcon";
        private Dictionary<int, DailyGiftConfig> mDailyMallGiftConfigs;
        private Dictionary<int, JsonValue> mMallItemNameIconMaps;

        public static StoreManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new StoreManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            HasBuyDayGiftBagLevel.Clear();
            mBuyItemCountList.Clear();
            mHsItemBuyCountMap.Clear();
            mCurDailyGiftStoreIndex = 0;
        }

        private void OnLoadNetInfo(JsonValue userJson)
        {
            // Mall daily gift purchases today: [{"index", "count"}].
            Dictionary<int, int> mallCounts = new Dictionary<int, int>();
            JsonValue mallBuy = userJson.Get("mallBuyCountList");
            for (int i = 0; i < mallBuy.GetLength(); i++)
            {
                mallCounts[mallBuy.Get(i).Get("index").GetInt()] = mallBuy.Get(i).Get("count").GetInt();
            }
            mBuyItemCountList[KeyConfig.TYPE_MALL_DAY_GIFT] = mallCounts;

            HasBuyDayGiftBagLevel.Clear();
            JsonValue levels = userJson.Get("hasBuyDayGiftBagLevel");
            for (int i = 0; i < levels.GetLength(); i++)
            {
                HasBuyDayGiftBagLevel.Add(levels.Get(i).GetInt());
            }
            mCurDailyGiftStoreIndex = userJson.Get("dailyGiftStoreIndex").GetInt();
        }

        /// <summary>
        /// Daily gift bags below this VIP level are not sold.
        /// </summary>
        public int VipDailyMinLevel
        {
            get
            {
                return GlobalConfig.GetInstance().GetGameIntByKey("vipDailyMinLevel", 0);
            }
        }

        /// <summary>
        /// The discount event of a gift store type: the daily gift bags have one, others none (0).
        /// </summary>
        public int GetStoreDiscountEventByType(int storeType)
        {
            if (storeType == (int)OpenActionTimeType.TYPE_DAY)
            {
                return ActivityEventType.DAILY_GIFT_STORE_DISCOUNT;
            }
            return 0;
        }

        /// <summary>
        /// The discount event of the hero trial store.
        /// </summary>
        public int GetStoreDiscountEvent()
        {
            return ActivityEventType.HStory_STORE_DISCOUNT;
        }

        /// <summary>
        /// The mall daily gift configs by index; only the mall store type has them.
        /// </summary>
        public Dictionary<int, DailyGiftConfig> GetCurDailyMallGfitBagConfigs(int storeType)
        {
            if (storeType != KeyConfig.TYPE_MALL_DAY_GIFT)
            {
                return new Dictionary<int, DailyGiftConfig>();
            }
            if (mDailyMallGiftConfigs == null)
            {
                mDailyMallGiftConfigs = new Dictionary<int, DailyGiftConfig>();
                JsonValue rows = BJUtility.LoadJsonConfig(DAILY_MALL_GIFT_CONFIG_PATH).Get("root");
                for (int i = 0; i < rows.GetLength(); i++)
                {
                    DailyGiftConfig config = new DailyGiftConfig(rows.Get(i), true);
                    mDailyMallGiftConfigs[config.GetIndex()] = config;
                }
            }
            if (!mBuyItemCountList.ContainsKey(storeType))
            {
                mBuyItemCountList[storeType] = new Dictionary<int, int>();
            }
            return mDailyMallGiftConfigs;
        }

        /// <summary>
        /// The name and icon ({"name", "icon"}) of each mall box by its key.
        /// </summary>
        public Dictionary<int, JsonValue> GetMallItemNameIconMaps()
        {
            if (mMallItemNameIconMaps == null)
            {
                mMallItemNameIconMaps = new Dictionary<int, JsonValue>();
                JsonValue rows = BJUtility.LoadJsonConfig(MALL_ITEM_NAME_ICON_CONFIG_PATH).Get("root");
                for (int i = 0; i < rows.GetLength(); i++)
                {
                    mMallItemNameIconMaps[rows.Get(i).Get("key").GetInt()] = rows.Get(i);
                }
            }
            return mMallItemNameIconMaps;
        }

        public int GetCurDailyGiftStoreIndex()
        {
            return mCurDailyGiftStoreIndex;
        }

        public int GetHsItemBuyCount(int shopType, int itemIndex)
        {
            Dictionary<int, int> counts;
            int count;
            if (mHsItemBuyCountMap.TryGetValue(shopType, out counts) && counts.TryGetValue(itemIndex, out count))
            {
                return count;
            }
            return 0;
        }

        /// <summary>
        /// Adds count purchases of that item.
        /// </summary>
        public void SetHsItemBuyCount(int shopType, int itemIndex, int count)
        {
            Dictionary<int, int> counts;
            if (!mHsItemBuyCountMap.TryGetValue(shopType, out counts))
            {
                counts = new Dictionary<int, int>();
                mHsItemBuyCountMap[shopType] = counts;
            }
            counts[itemIndex] = GetHsItemBuyCount(shopType, itemIndex) + count;
        }
    }
}
