/*
 * Drives a tab that either rebirths or sells artifacts, depending on the static tab state held by
 * EidolonRebirthController. ArtifactRebirthController builds the tab UI once and gathers eligible
 * artifacts into a sorted list. It keeps the player's picks in mSelectEquips and sends their uids
 * to the server on confirmation; after the reply it removes the sold or reborn artifacts locally
 * and rebuilds the view. To preview returns, it asks ArtifactRecycleRewardInfo for each pick. That
 * class turns stored exp and step exp back into exp items, largest first, and adds star and base
 * costs; in sell mode it turns one star item into currency. Init must run before the button
 * handlers, because InitModel looks up the controls they use.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Base
{
  public class ArtifactRebirthController
    {
        /// <summary>
        /// Init checks for a control with this name before creating the prefab, so the tab UI is
        /// built and wired only once.
        /// </summary>
        public const string TAB_PREFAB_NAME = "artifact_rebirth_tab_obj";
        private const string ITEM_NAME = "BattleWeaponItem";
        /// <summary>
        /// Order matters: the first five entries fill the slots, and the cost shown is Count times
        /// mRebornOneCost. Init, OnOneKeySelect and RecycleSuccess replace this with a new list
        /// rather than clearing it.
        /// </summary>
        public List<ArtifactInfo> mSelectEquips = new List<ArtifactInfo>(); //=放入的装备.
        /// <summary>
        /// RefeshData rebuilds this list: artifacts outside the lineup whose assistId is 0, sorted
        /// by exp, then star, then stepExp, all descending.
        /// </summary>
        public List<ArtifactInfo> mAllCanRebirthInfos = new List<ArtifactInfo>();
        private Dictionary<string, List<KnapsackItem>> mEquipItemRewardMap = new Dictionary<string, List<KnapsackItem>>();
        private LSharpBehavior mBehavior;
        private GameObject mTabObj;
        /// <summary>
        /// The five slot controllers, indexed like mEquipItems; RefreshView and OnOneKeySelect loop
        /// over the same fixed count of five.
        /// </summary>
        private ArtifactItem[] preItems = new ArtifactItem[5];
        private GameObject[] mEquipItems = new GameObject[5];

        private ListIsNullTipControl mNoneTipC;
        private UILabel mSelectBtnLab;
        private UILabel mRecycleBtnLab;
        private UILabel mRebornCostVal;
        private GameObject mRebornLabDes;
        private GameObject mRecycleLabDes;
        private UILabel mConfirmRecycleLab;

        private GameObject mSelectBtn;
        private GameObject mRecycleBtn;
        private GameObject mBaseMatGrid;
        private GameObject mPreItem;
        private GameObject mBaseSprite;
        private GameObject mCostObj;
        public SystemDelegate.VoidDelegate clearEidolonObj;

        /// <summary>
        /// Created with the controller, so both exp tables are read from config once here rather
        /// than per preview.
        /// </summary>
        private ArtifactRecycleRewardInfo dataProcess = new ArtifactRecycleRewardInfo();
        /// <summary>
        /// Cost to rebirth one artifact, read once in InitModel; the total is this times the number
        /// of picks.
        /// </summary>
        private int mRebornOneCost;
        public UILabel descLab;

        public ArtifactRebirthController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        public void Init()
        {

            // InitModel runs only inside this branch, so a repeated Init reuses the recorded tab
            // object and its already-assigned handlers.
            if (mBehavior.GetCtrl(TAB_PREFAB_NAME) == null)
            {
                GameObject go = AssetBundleLoad.Instance.CreateGameObject(TAB_PREFAB_NAME);
                NGUIUtility.SetParent(go, mBehavior.gameObject);
                mBehavior.RecordUI(go.transform, true);
                InitModel();
            }
            // The rebirth tab shows the recycle description and rebirth button text; every other
            // state shows the sell texts.
            if (EidolonRebirthController.mTabState == EquipmentRecycleController.TAB_STATE_ARTIFACT)
            {
                descLab.text = LanguageManager.GetInstance().GetText("artifact_recycle_desc");
                mConfirmRecycleLab.text = LanguageManager.GetInstance().GetText("rebirth_btn_label");
            }
            else
            {
                mConfirmRecycleLab.text = LanguageManager.GetInstance().GetText("confirm_recycle_equipment_lab");
                descLab.text = LanguageManager.GetInstance().GetText("artifact_sell_desc");
            }
            // Picks are dropped each time the tab opens, and the eligible list is reloaded before
            // RefreshView, which reads both lists.
            mSelectEquips = new List<ArtifactInfo>();
            RefeshData();
            RefreshView();
        }

        public void InitModel()
        {
            for (int i = 0; i < mEquipItems.Length; i++)
            {
                // Slot controls are looked up as BattleWeaponItem0 to BattleWeaponItem4, then
                // renamed to just their index.
                mEquipItems[i] = mBehavior.GetCtrl(ITEM_NAME + i);
                mEquipItems[i].name = i.ToString();
                preItems[i] = BaseBehavior.GetControllerObj<ArtifactItem>(mEquipItems[i]);
                // Slots start blank, and clicking any of them calls OnSelect.
                preItems[i].InitRebirth(null);
                preItems[i].SetCallBacck(OnSelect);
            }
            descLab = mBehavior.GetLabel("artifact_recycle_desc");
            // Parses the artifactRebornCostInfo config value as JSON and takes the num of its
            // first entry.
            mRebornOneCost = JsonUtility.ToObjectFromJS(GlobalConfig.GetInstance().GetGameValueByKey("artifactRebornCostInfo")).Get(0).Get("num").GetInt();
            mRebornLabDes = mBehavior.GetCtrl("equipment_reborn_desc");
            mRecycleLabDes = mBehavior.GetCtrl("equipment_recycle_desc");
            mBaseSprite = mBehavior.GetCtrl("equip_Base");
            mBaseMatGrid = mBehavior.GetCtrl("base_grid");
            mPreItem = mBehavior.GetCtrl("baseItem");
            mSelectBtn = mBehavior.GetCtrl("select_equip_btn");
            mRecycleBtn = mBehavior.GetCtrl("equip_recycle_btn");
            mSelectBtnLab = mBehavior.GetLabel("select_equip_btn_label");
            mRecycleBtnLab = mBehavior.GetLabel("equip_recycle_btn_label");
            mCostObj = mBehavior.GetCtrl("equipment_reborn_cost_obj");
            mRebornCostVal = mBehavior.GetLabel("equipment_reborn_cost_value");
            mConfirmRecycleLab = mBehavior.GetLabel("confirm_recycle_equipment_lab");
            // Both stay hidden until RefreshReward and ShowRewardItems decide whether rewards or
            // the cost apply.
            mBaseSprite.SetActive(false);
            mCostObj.SetActive(false);
            mConfirmRecycleLab.text = LanguageManager.GetInstance().GetText("confirm_recycle_equipment_lab");
            
            ListenerEvent();
        }

        public void ListenerEvent()
        {
            // Assigning onClick replaces any earlier handler rather than adding another.
            UIEventListener.Get(mSelectBtn).onClick = OnOneKeySelect;
            UIEventListener.Get(mRecycleBtn).onClick = OnRecycle;
        }

        public void OnSelect(GameObject go)
        {
            
            // With no eligible artifacts, a tip is shown and the selection view is not opened.
            if (mAllCanRebirthInfos.Count <= 0)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("none_artifact_can_assist"),true);
                return;
            }
            EquipRecycleSelectView.Create(this);
        }
        
        public void RefeshData()
        {
            // Cleared and refilled from the manager's artifact dictionary, so removed artifacts
            // disappear after RecycleSuccess calls this.
            mAllCanRebirthInfos.Clear();
            foreach(KeyValuePair<string,ArtifactInfo> kv in EidolonManager.GetInstance().GetAllArtifactInfoDic())
            {
                // Skips the artifact whose key matches the lineup artifact and any artifact with a
                // nonzero assistId.
                if(kv.Key == EmbattleManager.GetInstance().lineupArtifact)
                    continue;
                
                if(kv.Value.assistId != 0)
                    continue;
                
                mAllCanRebirthInfos.Add(kv.Value);
            }
            // Bubble sort, descending. Example: A(exp 100, star 2) and B(exp 100, star 3) have
            // equal exp, so star decides and B moves ahead of A. If exp and star also tie, the
            // higher stepExp goes first.
            for (int i = 0; i < mAllCanRebirthInfos.Count; i++)
            {
                for (int j = 0; j < mAllCanRebirthInfos.Count - 1 - i; j++)
                {
                    if (mAllCanRebirthInfos[j].exp < mAllCanRebirthInfos[j + 1].exp)
                    {
                        ArtifactInfo temp = mAllCanRebirthInfos[j];
                        mAllCanRebirthInfos[j] = mAllCanRebirthInfos[j + 1];
                        mAllCanRebirthInfos[j + 1] = temp;
                    }else if(mAllCanRebirthInfos[j].exp == mAllCanRebirthInfos[j + 1].exp && mAllCanRebirthInfos[j].star < mAllCanRebirthInfos[j + 1].star)
                    {
                        ArtifactInfo temp = mAllCanRebirthInfos[j];
                        mAllCanRebirthInfos[j] = mAllCanRebirthInfos[j + 1];
                        mAllCanRebirthInfos[j + 1] = temp;
                    }else if(mAllCanRebirthInfos[j].exp == mAllCanRebirthInfos[j + 1].exp && mAllCanRebirthInfos[j].star == mAllCanRebirthInfos[j + 1].star && mAllCanRebirthInfos[j].stepExp < mAllCanRebirthInfos[j + 1].stepExp)
                    {
                        ArtifactInfo temp = mAllCanRebirthInfos[j];
                        mAllCanRebirthInfos[j] = mAllCanRebirthInfos[j + 1];
                        mAllCanRebirthInfos[j + 1] = temp;
                    }
                }
            }
            
        }

        public void OnClickItem(GameObject go)
        {
            EquipRecycleSelectItemController probCtrl = BaseBehavior.GetControllerObj<EquipRecycleSelectItemController>(go);
            // Toggles one artifact: a selected one is unmarked and removed from mSelectEquips, and
            // an unselected one is appended and marked.
            if (probCtrl.isSelect)
            {
                
                probCtrl.SetSelect(false);
                mSelectEquips.Remove(probCtrl.mArtifactInfo);
            }
            else
            {
                mSelectEquips.Add(probCtrl.mArtifactInfo);
                probCtrl.SetSelect(true);
            }
        }

        private void OnRecycle(GameObject go)
        {
           
            // Nothing picked shows a tip and sends nothing.
            if (mSelectEquips.Count <= 0)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("please_select_artifact_recycle"),true);
                return;
            }
            // The held count of item 1002 is checked against the rebirth cost below; the cost
            // dialog charges the same item type.
            KnapsackItem item = KnapsackManager.GetInstance().GetPack().GetItem(1002);
            int haveNum = item.GetNum();
            string tip = LanguageManager.GetInstance().GetText("artifact_confirm_reborn_tip");
            // In the sell tab no cost is checked; a plain yes/no dialog calls OnConfirmReborn
            // directly.
            if(EidolonRebirthController.mTabState == EquipmentRecycleController.TAB_STATE_ARTIFACT_RECYCLE) // sellTab
            {
                tip =  LanguageManager.GetInstance().GetText("artifact_confirm_recycle_tip");
                ConfirmDlg.CreateConfirm(OnConfirmReborn,null,tip,LanguageManager.GetInstance().GetText("p_r_title_bar_label"),LanguageManager.GetInstance().GetText("yn_yes_btn_label"),LanguageManager.GetInstance().GetText("yn_no_btn_label"));
            }else
            {
                // Example: a cost of 20 per artifact with 3 picks gives 60; holding fewer than 60
                // shows the not-enough tip and stops.
                int cost = mRebornOneCost * mSelectEquips.Count;
                if(haveNum < cost)
                {
                    WeakTipController.Create(GlobalConfig.GetKnapsackNotEnoughTip(item.GetItemType(), true), true);
                    return;
                }
                CostDialogController.Create(tip,cost,OnConfirmReborn,1002).SetAutoClose(true);
            }
        }

        private void OnConfirmReborn(GameObject go)
        {
            // Only the uids of the picks are sent, in pick order.
            JsonValue jsonArray = JsonValue.Array();
            foreach(ArtifactInfo obj in mSelectEquips)
            {
                jsonArray.Add(obj.uid);
            }
            // Command 30107 is sent from the rebirth tab and 30108 from the sell tab.
            short type = 30107;
            if(EidolonRebirthController.mTabState == EquipmentRecycleController.TAB_STATE_ARTIFACT_RECYCLE) // sellTab
            {
                type = 30108;
            }
            // The same handler is passed for both callbacks, so RecycleSuccess itself checks the
            // sc field.
            SocketNetCommand cmd = new SocketNetCommand(type, RecycleSuccess, RecycleSuccess);
            cmd.AddField("gpId",PlayerInfo.GetInstance().GetGpId());
            cmd.AddField("ids",jsonArray);
            SocketManager.GetInstance().Send(cmd);
        }

        private void RecycleSuccess(JsonValue json)
        {
            // Only sc 0 applies rewards and removes the picked artifacts from the manager; any
            // other result just resets the view.
            if (json.Get("sc").GetInt() == 0)
            {
                RewardManager.GetInstance().ProcessCurrency(json, true, false);
                foreach (ArtifactInfo info in mSelectEquips)
                {
                    EidolonManager.GetInstance().RemoveArtifactInfo(info.uid);
                }
                
            }
            // Picks are cleared and the list is rebuilt before redrawing, so removed artifacts no
            // longer appear as candidates.
            mSelectEquips = new List<ArtifactInfo>();
            RefeshData();
            RefreshView();
        }

        private void OnOneKeySelect(GameObject go)
        {
            if (mAllCanRebirthInfos.Count <= 0)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("none_artifact_can_assist"),true);
                return;
            }
            // Takes the first five of the sorted list. Example: with 7 eligible artifacts, the
            // five with the highest exp, star and stepExp order are picked; with 2, both are
            // picked.
            mSelectEquips = new List<ArtifactInfo>();
            for (int i = 0; i < 5; i++)
            {
                if (i < mAllCanRebirthInfos.Count)
                {
                    mSelectEquips.Add(mAllCanRebirthInfos[i]);
                }
            }
            RefreshView();
        }

        public void RefreshView()
        {
            // Slots beyond the pick count are reset to empty with a null artifact.
            for (int i = 0; i < 5; i++)
            {
                if (i < mSelectEquips.Count)
                {
                    preItems[i].InitRebirth(mSelectEquips[i]);
                }
                else
                {
                    preItems[i].InitRebirth(null);
                }
            }
            // Updated in both tabs, but mCostObj is visible only in the rebirth tab, which
            // RefreshReward sets next.
            mRebornCostVal.text = (mSelectEquips.Count * mRebornOneCost).ToString();
            
            RefreshReward();
        }

        private void RefreshReward()
        {
            // Old reward icons are purged first so each refresh starts from an empty grid.
            BJUtility.PurgeChildren(mBaseMatGrid, false, false);
            List<KnapsackItem> list = new List<KnapsackItem>();
            
            if(EidolonRebirthController.mTabState == EquipmentRecycleController.TAB_STATE_ARTIFACT)
            {
                mCostObj.SetActive(true);
            }
            if(EidolonRebirthController.mTabState == EquipmentRecycleController.TAB_STATE_ARTIFACT_RECYCLE) // sellTab
            {
                mCostObj.SetActive(false);
            }
            // Each pick's rebirth or sell returns are added into one list through AddReward; tab
            // states other than these two add nothing.
            for (int i = 0; i < mSelectEquips.Count; i++)
            {
                if(EidolonRebirthController.mTabState == EquipmentRecycleController.TAB_STATE_ARTIFACT) // rebirthTab
                {
                    EquipmentRecycleRewardInfo.AddReward(list, dataProcess.GetRecycleReward(mSelectEquips[i]));
                }else if(EidolonRebirthController.mTabState == EquipmentRecycleController.TAB_STATE_ARTIFACT_RECYCLE) // sellTab
                {
                    EquipmentRecycleRewardInfo.AddReward(list, dataProcess.GetSellReward(mSelectEquips[i]));
                }
            }
            ShowRewardItems(list);
        }

        private void ShowRewardItems(List<KnapsackItem> list)
        {
            
            // The template is activated before cloning so the clones come out active, then
            // deactivated again after the loop.
            mPreItem.SetActive(true);
            for (int i = 0; i < list.Count; i++)
            {
                GameObject go = GameObject.Instantiate(mPreItem) as GameObject;
                NGUIUtility.SetParent(go, mBaseMatGrid);
                KnapsackItemController controller = BaseBehavior.GetControllerObj<KnapsackItemController>(go);
                controller.Refresh(list[i], false, false);
                // Equipment rewards get RefreshEquipmentStar; other items are renamed to 6 minus
                // their price-config quality, or 3 when they have no price config.
                if (KnapsackManager.GetInstance().IsEquipmentKnapsack(list[i].GetItemType()))
                {
                    controller.RefreshEquipmentStar(0, "xx|");
                }
                else if(WarehouseManager.GetInstance().GetItemPriceConfig(list[i].GetItemType()) != null)
                {
                    go.name = (6-WarehouseManager.GetInstance().GetItemPriceConfig(list[i].GetItemType()).GetQuality()).ToString();
                }else
                   go.name = 3.ToString();
            }
            // With no rewards, the existing empty tip is shown again, or created on first use, and
            // the base sprite is hidden.
            if (list.Count <= 0)
            {
                if (mNoneTipC != null)
                {
                    mNoneTipC.ShowTip();
                }
                else
                {
                    mNoneTipC = ListIsNullTipControl.Create(LanguageManager.GetInstance().GetText("none_tip_lab"), mBehavior.GetCtrl("baseDragCollider"), true);
                }
                mBaseSprite.SetActive(false);
            }
            else
            {
                if (mNoneTipC != null) mNoneTipC.HintTip();
                mBaseSprite.SetActive(true);
            }
            mPreItem.SetActive(false);
            // The grid is repositioned now and again one frame later through GridReposition.
            mBaseMatGrid.GetComponent<UIGrid>().Reposition();
            mBehavior.StartCoroutine(GridReposition());
        }
        IEnumerator GridReposition()
        {
            // Yielding 0 makes the coroutine resume on the next frame.
            yield return 0;
            mBaseMatGrid.GetComponent<UIGrid>().Reposition();
        }
    }

    /// <summary>
    /// Computes what one artifact returns. Each public call resets the per-artifact lists and fills
    /// level, step and star parts, then GetAllReward combines them.
    /// </summary>
    public class ArtifactRecycleRewardInfo
    {
        private List<KnapsackItem> mAllReward;
        private List<KnapsackItem> mRecycleReward;
        private List<KnapsackItem> mLevelReward;
        private ArtifactInfo mInfo;
        private List<KnapsackItem> mStepReward;
        private List<KnapsackItem> mStarReward;
        /// <summary>
        /// Item types of each exp table, ordered by exp per item, largest first; SplitExp depends
        /// on this order.
        /// </summary>
        private int[] mExpKeys;
        private int[] mStepExpKeys;
        private Dictionary<int, int> mExpData = new Dictionary<int, int>();
        private Dictionary<int, int> mStepExpData = new Dictionary<int, int>();

        public ArtifactRecycleRewardInfo()
        {
            // Loads the level-exp and step-exp tables from separate config keys into separate
            // dictionaries.
            mExpKeys = LoadExpTypes("artifactExpTypeInfo", mExpData);
            mStepExpKeys = LoadExpTypes("artifactStepExpTypeInfo", mStepExpData);
        }

        // Fills the exp table from the config and returns its item types, largest exp first.
        private static int[] LoadExpTypes(string configKey, Dictionary<int, int> expData)
        {
            JsonValue config = JsonUtility.ToObjectFromJS(GlobalConfig.GetInstance().GetGameValueByKey(configKey));
            for (int i = 0; i < config.GetLength(); i++)
            {
                JsonValue entry = config.Get(i);
                // If a type appears twice in the config, the later entry's exp overwrites the
                // earlier one.
                expData[entry.Get("type").GetInt()] = entry.Get("exp").GetInt();
            }
            int[] keys = new int[expData.Count];
            expData.Keys.CopyTo(keys, 0);
            // Full bubble sort on exp value. Example: types worth 100, 500 and 50 exp end up in
            // the order 500, 100, 50.
            for (int pass = 0; pass < keys.Length; pass++)
            {
                for (int i = 0; i < keys.Length - 1; i++)
                {
                    if (expData[keys[i]] < expData[keys[i + 1]])
                    {
                        int temp = keys[i];
                        keys[i] = keys[i + 1];
                        keys[i + 1] = temp;
                    }
                }
            }
            return keys;
        }

        private void ResetRewards(ArtifactInfo info)
        {
            // New lists on each call, so a returned list is not reused by the next artifact's
            // computation.
            mInfo = info;
            mLevelReward = new List<KnapsackItem>();
            mStepReward = new List<KnapsackItem>();
            mStarReward = new List<KnapsackItem>();
            mAllReward = new List<KnapsackItem>();
        }

        public List<KnapsackItem> GetRecycleReward(ArtifactInfo info)
        {
            ResetRewards(info);
            GetLevelReward();
            GetStepRewad();
            GetStarReward();
            return GetAllReward();
        }

        /// <summary>
        /// Same parts as a rebirth, except that one star-cost item may be turned into currency.
        /// </summary>
        public List<KnapsackItem> GetSellReward(ArtifactInfo info)
        {
            ResetRewards(info);
            GetLevelReward();
            GetStepRewad();
            GetStarReward();
            foreach (KnapsackItem item in mStarReward)
            {
                int itemType = item.GetItemType();
                // Only star items whose type is between 8801 and 8899 and that have a price config
                // qualify, and only the first of them is converted.
                if (itemType < 8801 || itemType > 8899)
                    continue;

                ItemPriceConfig priceConfig = WarehouseManager.GetInstance().GetItemPriceConfig(itemType);
                if (priceConfig == null)
                    continue;

                // Example: price 5 and GetOffset 4 give 20, used for both amount arguments of the
                // new currency item.
                int total = priceConfig.GetPrice() * item.GetOffset();
                KnapsackItem sellItem = KnapsackItem.Create(priceConfig.GetCurrencyType(), total, total);
                mStarReward.Remove(item);
                mStarReward.Add(sellItem);
                // Leaving right after changing mStarReward keeps foreach from stepping through the
                // list it just changed, which List enumeration rejects.
                break;
            }
            return GetAllReward();
        }

        private List<KnapsackItem> GetAllReward()
        {
            // Level, then star, then step parts are added into the fresh mAllReward.
            EquipmentRecycleRewardInfo.AddReward(mAllReward, mLevelReward);
            EquipmentRecycleRewardInfo.AddReward(mAllReward, mStarReward);
            EquipmentRecycleRewardInfo.AddReward(mAllReward, mStepReward);
            return mAllReward;
        }

        private void GetStarReward()
        {
            // Adds the cost of every star from 1 to the artifact's star; a star of 0 adds none,
            // and stars without a config are skipped.
            for (int star = 1; star <= mInfo.star; star++)
            {
                ArtifactStarConfig starConfig = EidolonManager.GetInstance().GetArtifactStarConfig(mInfo.id, star);
                if (starConfig != null)
                {
                    EquipmentRecycleRewardInfo.AddReward(mStarReward, starConfig.costInfo);
                }
            }
            ArtifactConfig config = EidolonManager.GetInstance().GetArtifactConfigById(mInfo.id);
            // The artifact's base config cost is always added on top of the star costs.
            EquipmentRecycleRewardInfo.AddReward(mStarReward, config.costInfo);
        }

        private void GetStepRewad()
        {
            SplitExp(mInfo.stepExp, mStepExpKeys, mStepExpData, mStepReward);
        }

        private void GetLevelReward()
        {
            SplitExp(mInfo.exp, mExpKeys, mExpData, mLevelReward);
        }

        // Turns an exp amount back into exp items, using the largest items first.
        private static void SplitExp(int exp, int[] keys, Dictionary<int, int> expData, List<KnapsackItem> result)
        {
            // Zero or negative exp yields no items.
            if (exp <= 0)
                return;

            foreach (int key in keys)
            {
                int perItem = expData[key];
                // Example with items worth 500 and 100 exp and exp 1250: two 500 items leave 250,
                // two 100 items leave 50, and that remainder of 50 is dropped.
                int count = exp / perItem;
                if (count > 0)
                {
                    result.Add(KnapsackItem.Create(key, count, 1));
                    exp %= perItem;
                }
            }
        }
    }
}
