using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// VIP module: the VIP level table, the player's VIP score, and the shop goods last answered by
    /// the server. The VIP level is the highest level whose start score the player has reached.
    /// </summary>
    public class VipManager : IBaseManager
    {
        private const string VIP_CONFIG_PATH = "GameConfigVip";

        private static VipManager instance_ = null;

        public bool inTip;
        public bool outTip;

        private Dictionary<int, VipConfig> mVipConfigMap = new Dictionary<int, VipConfig>();
        private int mMaxLevel;
        private int mVipScore;
        private List<GoodsInfo> mGoods = new List<GoodsInfo>();
        private const string VIP_ITEM_CONFIG_PATH = "GameConfigVipItem";
        private Dictionary<int, List<VipItemConfig>> mVipItemConfigMap = new Dictionary<int, List<VipItemConfig>>();
        private Dictionary<int, MonthCardInfo> mCardInfoMap = new Dictionary<int, MonthCardInfo>();

        public static VipManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new VipManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            mVipConfigMap.Clear();
            mMaxLevel = 0;
            JsonValue config = BJUtility.LoadJsonConfig(VIP_CONFIG_PATH);
            if (config != null)
            {
                JsonValue rows = config.Get("root");
                for (int i = 0; i < rows.GetLength(); i++)
                {
                    VipConfig vipConfig = new VipConfig();
                    vipConfig.Init(rows.Get(i));
                    mVipConfigMap[vipConfig.GetLevel()] = vipConfig;
                    if (vipConfig.GetLevel() > mMaxLevel)
                    {
                        mMaxLevel = vipConfig.GetLevel();
                    }
                }
            }
            mVipItemConfigMap.Clear();
            JsonValue itemConfig = BJUtility.LoadJsonConfig(VIP_ITEM_CONFIG_PATH);
            if (itemConfig != null)
            {
                JsonValue rows = itemConfig.Get("root");
                for (int i = 0; i < rows.GetLength(); i++)
                {
                    VipItemConfig vipItem = new VipItemConfig(rows.Get(i));
                    if (!mVipItemConfigMap.ContainsKey(vipItem.level))
                    {
                        mVipItemConfigMap[vipItem.level] = new List<VipItemConfig>();
                    }
                    mVipItemConfigMap[vipItem.level].Add(vipItem);
                }
            }
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", OnVipInfo);
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("vip_info_update", OnVipInfo);
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", OnVipInfo);
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("vip_info_update", OnVipInfo);
            mVipScore = 0;
            mGoods.Clear();
            mCardInfoMap.Clear();
            inTip = false;
            outTip = false;
        }

        /// <summary>
        /// Both the player data and a charge notice carry "vipScore"; without it the score stays.
        /// </summary>
        private void OnVipInfo(JsonValue json)
        {
            if (json.HasKey("vipScore"))
            {
                mVipScore = json.Get("vipScore").GetInt();
            }
            // The diamond cards held: [{"cardType", "endTime"}].
            JsonValue cards = json.Get("cardInfo");
            for (int i = 0; i < cards.GetLength(); i++)
            {
                MonthCardInfo info = new MonthCardInfo();
                info.Init(cards.Get(i));
                SetMonthCardInfo(info);
            }
        }

        public int GetVipScore()
        {
            return mVipScore;
        }

        public int GetVipLevel()
        {
            int level = 0;
            foreach (VipConfig config in mVipConfigMap.Values)
            {
                if (config.GetStartExp() <= mVipScore && config.GetLevel() > level)
                {
                    level = config.GetLevel();
                }
            }
            return level;
        }

        public int GetMaxLevel()
        {
            return mMaxLevel;
        }

        /// <summary>
        /// Null for a level not in the table.
        /// </summary>
        public VipConfig GetVipConfigByLv(int level)
        {
            VipConfig config;
            mVipConfigMap.TryGetValue(level, out config);
            return config;
        }

        /// <summary>
        /// Replaces the goods with those of a shop reply.
        /// </summary>
        public void SetGoods(JsonValue json)
        {
            mGoods = new List<GoodsInfo>();
            for (int i = 0; i < json.GetLength(); i++)
            {
                GoodsInfo info = new GoodsInfo();
                info.Init(json.Get(i));
                mGoods.Add(info);
            }
        }

        public List<GoodsInfo> GetGoods()
        {
            return mGoods;
        }

        /// <summary>
        /// The first good of that type, or null.
        /// </summary>
        public GoodsInfo GetGoodInfo(ShopGoodsType type)
        {
            return mGoods.Find(g => g.GetType() == (int)type);
        }

        /// <summary>
        /// The local iap ids of the goods the player has bought at least once.
        /// </summary>
        public List<string> GetBoughtGoodIds()
        {
            List<string> ids = new List<string>();
            foreach (GoodsInfo info in mGoods)
            {
                if (info.GetBuyTimes() > 0)
                {
                    ids.Add(info.GetLocalIap());
                }
            }
            return ids;
        }
    
        /// <summary>
        /// The privileges of a VIP level, in config order; empty for a level without any.
        /// </summary>
        public List<VipItemConfig> GetVipItemConfigs(int level)
        {
            List<VipItemConfig> items;
            if (!mVipItemConfigMap.TryGetValue(level, out items))
            {
                items = new List<VipItemConfig>();
            }
            return items;
        }

        public void SetMonthCardInfo(MonthCardInfo info)
        {
            mCardInfoMap[info.GetCardType()] = info;
        }

        /// <summary>
        /// The month card held, or null.
        /// </summary>
        public MonthCardInfo GetMonthCardInfo()
        {
            MonthCardInfo info;
            mCardInfoMap.TryGetValue((int)CardType.monthCard, out info);
            return info;
        }

        /// <summary>
        /// The month card whose daily gift the player has, while it still counts; else null.
        /// </summary>
        public MonthCardInfo GetGiftInfo()
        {
            return HasCard(CardType.monthCard) ? GetMonthCardInfo() : null;
        }

        /// <summary>
        /// A month card counts while days are left; the lifetime card once bought.
        /// </summary>
        public bool HasCard(CardType type)
        {
            MonthCardInfo info;
            if (!mCardInfoMap.TryGetValue((int)type, out info))
            {
                return false;
            }
            int daysLeft;
            return type != CardType.monthCard || (int.TryParse(info.GetEndTime(), out daysLeft) && daysLeft > 0);
        }

        /// <summary>
        /// A card's daily diamonds can be taken while the card counts and today's are not taken.
        /// </summary>
        public bool CanReciveCard(CardType type)
        {
            return HasCard(type) && !mCardInfoMap[(int)type].IsReceived();
        }
}
}
