using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Base
{
    /// <summary>
    /// Module manager for the warehouse, zone actions and item prices.
    /// </summary>
    public class WarehouseManager : IBaseManager
    {
        private const string ITEM_PRICE_PATH = "GameConfigItemPrice";
        private const string ZONE_FLOWER_ACTION_PATH = "GameConfigZoneFlowerAction";
        private const string ZONE_ACTION_PATH = "GameConfigZoneAction";

        private static WarehouseManager instance_ = null;
        private Dictionary<int, ItemPriceConfig> mItemPriceMap = new Dictionary<int, ItemPriceConfig>();
        private Dictionary<int, ZoneFlowerActionConfig> mFlowerActions;
        private Dictionary<int, ZoneActionConfig> mZoneActions;

        public static WarehouseManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new WarehouseManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            ItemPriceInit();
            yield return 0;
        }

        private void ItemPriceInit()
        {
            mItemPriceMap.Clear();
            string text = ConfigFileManager.GetInstance().GetConfigText(ITEM_PRICE_PATH);
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            JToken rows = JObject.Parse(text)["root"];
            if (rows == null)
            {
                return;
            }
            foreach (ItemPriceConfig config in rows.ToObject<List<ItemPriceConfig>>())
            {
                mItemPriceMap[config.GetItemType()] = config;
            }
        }

        /// <summary>
        /// The flower actions by id, read on first use.
        /// </summary>
        public Dictionary<int, ZoneFlowerActionConfig> GetFlowerActions()
        {
            if (mFlowerActions == null)
            {
                mFlowerActions = new Dictionary<int, ZoneFlowerActionConfig>();
                JsonValue rows = BJUtility.LoadJsonConfig(ZONE_FLOWER_ACTION_PATH).Get("root");
                for (int i = 0; i < rows.GetLength(); i++)
                {
                    ZoneFlowerActionConfig config = new ZoneFlowerActionConfig(rows.Get(i));
                    mFlowerActions[config.id] = config;
                }
            }
            return mFlowerActions;
        }

        /// <summary>
        /// The zone actions by type, read on first use.
        /// </summary>
        public Dictionary<int, ZoneActionConfig> GetZoneActions()
        {
            if (mZoneActions == null)
            {
                mZoneActions = new Dictionary<int, ZoneActionConfig>();
                JsonValue rows = BJUtility.LoadJsonConfig(ZONE_ACTION_PATH).Get("root");
                for (int i = 0; i < rows.GetLength(); i++)
                {
                    ZoneActionConfig config = new ZoneActionConfig(rows.Get(i));
                    mZoneActions[config.type] = config;
                }
            }
            return mZoneActions;
        }

        /// <summary>
        /// The price row of the item type, or null when the table has none.
        /// </summary>
        public ItemPriceConfig GetItemPriceConfig(int itemType)
        {
            ItemPriceConfig config;
            mItemPriceMap.TryGetValue(itemType, out config);
            return config;
        }

        /// <summary>
        /// Colours the label with the quality colour of the item's price row; an item without a
        /// row leaves the label as it is.
        /// </summary>
        public void RefreshItemNameLabColor(UILabel label, int itemType)
        {
            ItemPriceConfig config = GetItemPriceConfig(itemType);
            if (config != null)
            {
                label.color = GlobalConfig.GetInstance().GetQualityColor(config.GetQuality());
            }
        }

        public void Clear()
        {
        }
    }
}
