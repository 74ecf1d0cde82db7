/*
 * Fills one reward row of up to three ArenaAwardItem slots from JSON: either a bet entry with cost
 * and reward lists, or a plain array of awards. The constructor binds the first three children of
 * RewardGrid and hides them. Init then shows only the slots it fills, so unused slots stay hidden.
 */
using UnityEngine;
namespace Base
{
    public class BattleOfHonorRewardItem
    {
        public LSharpBehavior mBehavior;

        const int REWARD_COUNT = 3;

        private UILabel worldPvpType;
        private GameObject rewardGrid;
        private ArenaAwardItem[] items = new ArenaAwardItem[REWARD_COUNT];
        
        private JsonValue json_;
        bool isBet_;

        public BattleOfHonorRewardItem(LSharpBehavior behavior)
        {
            this.mBehavior = behavior;

            this.worldPvpType = mBehavior.GetLabel("WorldPvpType");
            this.rewardGrid = mBehavior.GetCtrl("RewardGrid");

            for (int i = 0; i < REWARD_COUNT; ++i)
            {
                // RewardGrid needs at least three children; slot i is child i.
                items[i] = BaseBehavior.GetControllerObj<ArenaAwardItem>(rewardGrid.transform.GetChild(i).gameObject);
                items[i].gameObject.SetActive(false);
            }
        }

        public static BattleOfHonorRewardItem Create(GameObject prefab, GameObject parent, JsonValue json,bool isBet)
        {
            GameObject obj = Object.Instantiate(prefab) as GameObject;
            obj.SetActive(true);
            NGUIUtility.SetParent(obj, parent);
            BattleOfHonorRewardItem controller = BaseBehavior.GetControllerObj<BattleOfHonorRewardItem>(obj);
            controller.Init(json,isBet);
            return controller;
        }

        /// <summary>
        /// Public overload that uses the given text key as is.
        /// </summary>
        public void SetTypeLab(string type)
        {
            worldPvpType.text = LanguageManager.GetInstance().GetText(type);
        }

        /// <summary>
        /// Takes the same numbers that BetInfo.GetWorldPvpType produces: 1, 2, 4 and 8 map to round
        /// keys. Any other value, e.g. 16, leaves the label unchanged.
        /// </summary>
        private void SetTypeLab(int type)
        {
            switch (type)
            {
                case 1:
                    worldPvpType.text = LanguageManager.GetInstance().GetText("2Into1");
                    break;
                case 2:
                    worldPvpType.text = LanguageManager.GetInstance().GetText("4Into2");
                    break;
                case 4:
                    worldPvpType.text = LanguageManager.GetInstance().GetText("8Into4");
                    break;
                case 8:
                    worldPvpType.text = LanguageManager.GetInstance().GetText("16Into8");
                    break;

            }
        }

        private void Init(JsonValue json,bool isBet)
        {
            json_ = json;
            isBet_ = isBet;

            if (isBet_)
            {
                // costInfo and rewardInfo arrive as JSON text and are parsed before use.
                JsonValue costInfo = JsonUtility.ToObjectFromJS(json.Get("costInfo").GetString());

                JsonValue rewardInfo = JsonUtility.ToObjectFromJS(json.Get("rewardInfo").GetString());

                // Costs fill the slots first, up to 3, and rewards fill whatever slots are left.
                // For example, 1 cost leaves slots 1–2 for rewardInfo[0] and rewardInfo[1]. The
                // slots after the costs are filled only while rewardInfo has entries left.
                int len = costInfo.GetLength() <= REWARD_COUNT ? costInfo.GetLength() : REWARD_COUNT;

                for (int i = 0; i < len; i++)
                {
                    items[i].AnalyseAwardInfo(costInfo.Get(i));
                    items[i].gameObject.SetActive(true);
                }
                for(int i = len; i < REWARD_COUNT && i - len < rewardInfo.GetLength(); i++)
                {
                    items[i].AnalyseAwardInfo(rewardInfo.Get(i - len));
                    items[i].gameObject.SetActive(true);
                }

                // The round label is set only for bet entries; the plain award path leaves it
                // unchanged.
                SetTypeLab(json.Get("type").GetInt());
            }
            else
            {
                // Here json itself is the award array. With 5 entries only the first 3 are shown.
                int len = json.GetLength() <= REWARD_COUNT ? json.GetLength() : REWARD_COUNT;
                for (int i = 0; i < len; i++)
                {
                    items[i].AnalyseAwardInfo(json.Get(i));
                    items[i].gameObject.SetActive(true);
                }
            }
        }
    }
}
