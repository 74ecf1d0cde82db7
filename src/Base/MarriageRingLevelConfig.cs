/*
 * Holds one row of the ring-level config, read from JSON in the constructor: level, icon and name
 * key, points granted, intimacy, upgrade cost items and battle properties. MarriageManager keys
 * the rows by level_. It adds up addPropPoint_ over levels 0 to the current one for the point
 * total, and merges battlePorpDic_ into its battle maps.
 */
using UnityEngine;
using Base;
using System.Collections.Generic;
namespace Base
{
    public class MarriageRingLevelConfig
    {
        private const string RING_NAME_ = "ring_name_key_";
        public MarriageRingLevelConfig(JsonValue json)
        {
            level_ = json.Get("level").GetInt();
            iconId_ = json.Get("icon").GetInt();
            // The name key is the prefix followed by the "icon" field read as a string.
            nameKey_ = RING_NAME_ + json.Get("icon").GetString();
            addPropPoint_ = json.Get("propPoint").GetInt();
            intimacyExp_ = json.Get("intimacy").GetInt();
            RewardInfo temp = new RewardInfo();
            // costInfo is a JSON string nested in the row, so it is parsed again before RewardInfo
            // reads the cost items from it.
            temp.InitCostInfo(JsonUtility.ToObjectFromJS(json.Get("costInfo").GetString()));
            costItems = temp.GetCostItems();
            BattleProp battle = new BattleProp();
            // BattleProp reads the whole row, not one field, to build the property map.
            battle.Init(json);
            battlePorpDic_ = battle.GetPropMap();
        }

        /// <summary>
        /// 婚戒等级
        /// </summary>
        public int level_
        {
            get;
            private set;
        }

        /// <summary>
        /// 升级增加属性点数
        /// </summary>
        public int addPropPoint_
        {
            get;
            private set;
        }


        /// <summary>
        /// 升级增加配偶间亲密值
        /// </summary>
        public int intimacyExp_
        {
            get;
            private set;
        }

        /// <summary>
        /// 升级需要的道具
        /// </summary>
        public List<KnapsackItem> costItems
        {
            get;
            private set;
        }

        /// <summary>
        /// 展示的图片Icon
        /// </summary>
        public int iconId_
        {
            get;
            private set;
        }

        /// <summary>
        /// 婚戒名称key
        /// </summary>
        public string nameKey_
        {
            get;
            private set;
        }

        public Dictionary<string,string> battlePorpDic_ 
        {
            get;
            private set;
        }
    }

}
