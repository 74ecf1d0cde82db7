/*
 * Runs a paged panel for one building type: it finds its widgets by name, optionally with a
 * prefix, wires the click handlers and plays an intro animation. While the panel is open it keeps
 * the shared "BasePanel" at alpha 0 and restores it on exit. Paging walks UnitManager's units of
 * type buildType_ and records the chosen id in buildId_ and in DispatchEidolonManager. It then
 * passes that unit's extra JSON to LoadDisInfoSuccess, which subclasses override.
 * CreateEidolonList builds four item rows, and the dispatchable ones are the first N, where N is
 * the number of VIP thresholds the player's level meets. Requests carry buildId_, and collecting
 * uses the code set by SetCommandNum.
 */
using System;
using UnityEngine;

namespace Base
{
    public class DispatchBasePanelController
    {
        public GameObject exitBtn_;
        public GameObject exitBgBtn_;
        public UILabel titleLab_;
        public GameObject bottomTable_;
        public GameObject getCoinBtn_;
        public GameObject goodsEidolonItem_;
        public BJLanguageTextPair curVateLabel_;
        public BJLanguageTextPair curNumLabel_;
        public BJLanguageTextPair maxNumLabel_;
        public BJLanguageTextPair getCoinBtnLabel_;
        /// <summary>
        /// Has exactly CREATE_DISPATCH_MAX_NUM slots. CreateEidolonList fills them, and
        /// RefreshShrineItem indexes them, so any index outside 0..3 throws.
        /// </summary>
        protected GoldEidolonItemController[] itemList = new GoldEidolonItemController[CREATE_DISPATCH_MAX_NUM];
        public BJLanguageTextPair curVateValueLabel_;
        public UILabel curNumValueLabel_;
        public GameObject nextPageBtn_;
        public GameObject prePageBtn_;
        protected LSharpBehavior behavior_;
        protected GameObject mBasePanel_;
        /// <summary>
        /// RefreshShrineItem reads shrineState_ and lastTime_, but this class never assigns either
        /// of them.
        /// </summary>
        protected ShrineExpState shrineState_;
        protected int lastTime_;
        /// <summary>
        /// OnGetAllCoin sends this as its command code, so SetCommandNum must run before that
        /// button is clicked; otherwise the code is 0.
        /// </summary>
        protected short commnadNum_;
        protected UIComponent mRoot;
        protected string buildId_;
        protected int vateNum_;
        protected int curNumValue_;
        protected int maxNumValue_;
        protected Timer timer_;
        private bool canOpenShrine_ = false;

        private const int CREATE_DISPATCH_MAX_NUM = 4;

        private DispatchUIAnim mUiAnim = null;

        public string buildType_;
        public string titleStr_;

        /// <summary>
        /// Calls InitStart with an empty prefix, so controls are looked up by their bare names.
        /// Because InitStart is virtual, a subclass override runs before the subclass constructor
        /// body.
        /// </summary>
        public DispatchBasePanelController(LSharpBehavior behavior)
        {
            behavior_ = behavior;
            InitStart(string.Empty);
        }

        /// <summary>
        /// Leaves behavior_ null and skips InitStart. InitStart dereferences behavior_ at once, so
        /// behavior_ must be assigned before InitStart is called on such an instance.
        /// </summary>
        public DispatchBasePanelController()
        {
        }

        /// <summary>
        /// Prepends str to every control name it looks up. It also compares str with the manager's
        /// pre-shrine value to decide whether to fetch the counter labels.
        /// </summary>
        public virtual void InitStart(string str)
        {
            mRoot = behavior_.GetComponent<UIComponent>();
            mBasePanel_ = GameObject.Find("BasePanel");
            // Hides the underlying base panel while this panel is shown; OnExitPanel sets its
            // alpha back to 1.
            mBasePanel_.GetComponent<UIComponent>().GetPanel().alpha = 0;
            nextPageBtn_ = behavior_.GetCtrl(str + "next_sign");
            prePageBtn_ = behavior_.GetCtrl(str + "pre_sign");
            titleLab_ = behavior_.GetLabel(str + "title_lab");
            exitBtn_ = behavior_.GetCtrl(str + "exit_panel_btn");
            exitBgBtn_ = behavior_.GetCtrl(str + "exit_bg_btn");
            bottomTable_ = behavior_.GetCtrl(str + "botton_table");
            getCoinBtn_ = behavior_.GetCtrl(str + "get_goods_btn");
            goodsEidolonItem_ = behavior_.GetCtrl(str + "eidolon_item_obj");
            getCoinBtnLabel_ = behavior_.GetTextPair(str + "get_goods_btn_label");

            // Only the background exit button may be missing. The other four buttons are used
            // without a null check, so they must exist under their prefixed names.
            if (exitBgBtn_ != null)
            {
                UIEventListener.Get(exitBgBtn_).onClick = OnExitPanel;
            }
            UIEventListener.Get(exitBtn_).onClick = OnExitPanel;
            UIEventListener.Get(getCoinBtn_).onClick = OnGetAllCoin;
            UIEventListener.Get(nextPageBtn_).onClick = OnTurnNext;
            UIEventListener.Get(prePageBtn_).onClick = OnTurnPre;

            // When str equals the pre-shrine value, the four text pairs and curNumValueLabel_ are
            // never fetched and stay null.
            if (str != DispatchEidolonManager.GetInstance().GetPreShrine())
            {
                curVateLabel_ = behavior_.GetTextPair(str + "cur_get_vate_label");
                curNumLabel_ = behavior_.GetTextPair(str + "get_num_label");
                maxNumLabel_ = behavior_.GetTextPair(str + "max_produce_num_label");
                curVateValueLabel_ = behavior_.GetTextPair(str + "cur_get_vate_value_label");
                curNumValueLabel_ = behavior_.GetLabel(str + "get_num_value");
            }
            mUiAnim = new DispatchUIAnim(behavior_);
            mUiAnim.StartAnim();
        }

        public virtual void OnTurnNext(GameObject go)
        {
            // When there is no later unit of the same type, nothing changes. buildId_ is assigned
            // before SetPreNextActive because both of its searches locate the current unit by
            // buildId_.
            UnitInfo unitInfo = GetNextUnitInfo();
            if (unitInfo == null)
                return;
            buildId_ = unitInfo.GetId();
            DispatchEidolonManager.GetInstance().SetCurUnitId(buildId_);
            LoadDisInfoSuccess(unitInfo.GetExtraJson());
            SetPreNextActive();
            // The title is the localized text of titleStr_ followed by the unit's extra name.
            titleLab_.text = LanguageManager.GetInstance().GetText(titleStr_) + unitInfo.GetExtraName();
        }

        public virtual void OnTurnPre(GameObject go)
        {
            UnitInfo unitInfo = GetPreUnitInfo();
            if (unitInfo == null)
                return;
            buildId_ = unitInfo.GetId();
            DispatchEidolonManager.GetInstance().SetCurUnitId(buildId_);
            LoadDisInfoSuccess(unitInfo.GetExtraJson());
            SetPreNextActive();
            titleLab_.text = LanguageManager.GetInstance().GetText(titleStr_) + unitInfo.GetExtraName();
        }

        /// <summary>
        /// Clears the manager's current unit id so that no unit stays marked as current, then
        /// finishes the animation, shows the base panel again and ends the root component.
        /// </summary>
        public void OnExitPanel(GameObject go)
        {
            DispatchEidolonManager.GetInstance().SetCurUnitId(string.Empty);
            mUiAnim.FinishAnim();
            mBasePanel_.GetComponent<UIComponent>().GetPanel().alpha = 1;
            mRoot.End();
        }

        /// <summary>
        /// Clears the table and always creates CREATE_DISPATCH_MAX_NUM items, whatever the length
        /// of json. Entries 0 to 3 of both json and vipList are therefore read.
        /// </summary>
        public void CreateEidolonList(JsonValue json, string vipOpen, string preStr)
        {
            bottomTable_.ClearChild();
            bool isCanDis = false;
            JsonValue vipList = DispatchEidolonManager.GetInstance().GetVipOpenList(vipOpen);
            int canDisNum = GetCanDispatchEidolonNum(vipList);
            for (int i = 0; i < CREATE_DISPATCH_MAX_NUM; i++)
            {
                GameObject eidolonObj = NGUITools.AddChild(bottomTable_, goodsEidolonItem_);
                eidolonObj.SetActive(true);
                GoldEidolonItemController item = BaseBehavior.GetControllerObj<GoldEidolonItemController>(eidolonObj);
                itemList[i] = item;
                // Compares the 1-based position with the count. For example, with canDisNum 2,
                // items 0 and 1 are dispatchable and items 2 and 3 are not.
                if (i+1 > canDisNum)
                {
                    isCanDis = false;
                }
                else
                {
                    isCanDis = true;
                }
                item.Init(json.Get(i), vipList.Get(i).GetInt(), preStr, this, isCanDis, canDisNum);
            }
            // Asks the UIGrid to lay out the newly added children.
            bottomTable_.GetComponent<UIGrid>().repositionNow = true;
        }

        /// <summary>
        /// Counts every entry whose threshold is at or below the player's VIP level, not just a
        /// leading run. For example, thresholds [0,3,6,9] with VIP level 4 give 2.
        /// </summary>
        private int GetCanDispatchEidolonNum(JsonValue listJson)
        {
            int canNum = 0;
            int vipLv = VipManager.GetInstance().GetVipLevel();
            for (int i = 0; i < listJson.GetLength(); i++)
            {
                if (vipLv >= listJson.Get(i).GetInt())
                {
                    canNum += 1;
                }
                else
                {
                    continue;
                }
            }
            return canNum;

        }

        /// <summary>
        /// The response goes to LoadDisInfoSuccess, the same hook that paging uses to show a unit's
        /// data.
        /// </summary>
        public void LoadGoodsMineInfo(short commandId)
        {
            SocketNetCommand command = new SocketNetCommand(commandId, LoadDisInfoSuccess);
            command.AddField("buildingId", buildId_);
            SocketManager.GetInstance().Send(command);

        }

        /// <summary>
        /// A hook that does nothing here; subclasses override it to render the returned building
        /// JSON.
        /// </summary>
        public virtual void LoadDisInfoSuccess(JsonValue jsonData)
        {
        }

        /// <summary>
        /// Sends commnadNum_ with the current building id; the response goes to GetGoodsSuccess.
        /// </summary>
        public void OnGetAllCoin(GameObject go)
        {
            SocketNetCommand command = new SocketNetCommand(commnadNum_, GetGoodsSuccess);
            command.AddField("buildingId", buildId_);
            SocketManager.GetInstance().Send(command);
        }

        /// <summary>
        /// Wraps the response in a RewardInfo and passes it to RewardManager's currency processing
        /// with the flag set to true.
        /// </summary>
        public virtual void GetGoodsSuccess(JsonValue jsonData)
        {
            RewardInfo info = new RewardInfo(jsonData);
            RewardManager.GetInstance().ProcessCurrency(info, true);
        }

        public void SetCommandNum(short netCode)
        {
            commnadNum_ = netCode;
        }

        /// <summary>
        /// num indexes itemList. A state that is none of the three listed cases leaves the item
        /// untouched.
        /// </summary>
        public void RefreshShrineItem(int num)
        {
            switch (shrineState_)
            {
                case ShrineExpState.expMax:
                    itemList[num].ExpMax();
                    break;
                case ShrineExpState.noExp:
                    itemList[num].NoExp();
                    break;
                case ShrineExpState.expNotMax:
                    itemList[num].ExpNotMax(lastTime_);
                    break;
            }
        }

        public void SetCanOpenShrine(bool val)
        {
            canOpenShrine_ = val;
        }

        public bool GetCanOpenShrine()
        {
            return canOpenShrine_;
        }

        /// <summary>
        /// Walks units in the order the collection yields them and returns the first unit of
        /// buildType_ after the one whose id equals buildId_. It returns null when the current unit
        /// is last of its type or is not found.
        /// </summary>
        public virtual UnitInfo GetNextUnitInfo()
        {
            bool canBreak = false;
            foreach (UnitInfo unit in UnitManager.GetInstance().GetUnitInfos().Values)
            {
                if (unit.GetUnitType().Equals(buildType_))
                {
                    if (canBreak)
                    {
                        return unit;
                    }
                    if (unit.GetId().Equals(buildId_))
                    {
                        canBreak = true;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Remembers the last unit of buildType_ it has seen and returns it when the current id is
        /// reached. For units A, B, C with current B it returns A; with current A it returns null,
        /// as it does when the id is absent.
        /// </summary>
        public virtual UnitInfo GetPreUnitInfo()
        {
            UnitInfo ret = null;
            foreach (UnitInfo unit in UnitManager.GetInstance().GetUnitInfos().Values)
            {
                if (unit.GetUnitType().Equals(buildType_))
                {
                    if (unit.GetId().Equals(buildId_) && ret != null)
                    {
                        return ret;
                    }
                    ret = unit;
                }
            }
            return null;
        }

        /// <summary>
        /// Hides each arrow when its search returns null. Each call walks the unit collection
        /// twice.
        /// </summary>
        public void SetPreNextActive()
        {
            if (GetNextUnitInfo() == null)
            {
                nextPageBtn_.SetActive(false);
            }
            else
            {
                nextPageBtn_.SetActive(true);
            }
            if (GetPreUnitInfo() == null)
            {
                prePageBtn_.SetActive(false);
            }
            else
            {
                prePageBtn_.SetActive(true);
            }
        }
    }
}
