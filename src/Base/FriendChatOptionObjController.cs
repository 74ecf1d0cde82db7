/*
 * Runs the chat options panel. It holds two level limits, one shown under the message-limit title
 * and one stored as the friend-request limit, each changed by -5, -1, +1 and +5 step buttons. It
 * also shows a list of blocked players fetched from the server. Create loads the prefab, and Init
 * fills text, reads both limits from FriendChatDataManager, refreshes both sides and requests the
 * blocked list. Every refresh of either limit sends both current values to the server, and the
 * reply copies them back into FriendChatDataManager.
 */
using Data;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// One step button: it writes the new value straight into its parent's public leftUpN or
    /// leftDownN field, then calls that side's refresh.
    /// </summary>
    public class FriendChatOperateBtn
    {
        private Transform btnObj;
        private GameObject normalObj;
        private GameObject disableObj;
        private int btnOperateNum;
        private FriendChatOptionObjController parentController;
        private bool isLeftUp;

        /// <summary>
        /// The "normal" and "disabled" children are optional; missing ones stay null and SetActive
        /// skips them.
        /// </summary>
        public FriendChatOperateBtn(FriendChatOptionObjController controller, Transform btn, int operateNum, bool leftUp)
        {
            btnObj = btn;
            btnOperateNum = operateNum;
            parentController = controller;
            isLeftUp = leftUp;

            Transform normalTransform = btn.Find("normal");
            if (normalTransform != null)
            {
                normalObj = normalTransform.gameObject;
            }

            Transform disabledTransform = btn.Find("disabled");
            if (disabledTransform != null)
            {
                disableObj = disabledTransform.gameObject;
            }

            UIEventListener.Get(btnObj.gameObject).onClick = OnOperate;

        }

        /// <summary>
        /// Shows the normal look when enabled and the disabled look otherwise. The button object
        /// must carry a BoxCollider, whose enabled flag blocks clicks while the button is off.
        /// </summary>
        public void SetActive(bool newState)
        {
            if (normalObj != null)
            {
                normalObj.SetActive(newState);
            }

            if (disableObj != null)
            {
                disableObj.SetActive(!newState);
            }

            btnObj.GetComponent<BoxCollider>().enabled = newState;
        }

        private void OnOperate(GameObject noUse)
        {
            int curN;

            if (isLeftUp)
            {
                curN = parentController.leftUpN;
            }
            else
            {
                curN = parentController.leftDownN;
            }
            // The sum is clamped to the range 0 through the hero max level. For example, at 3 a -5
            // step gives -2 and stores 0, and at max level minus 2 a +5 step stores the max level.
            int newN = curN + btnOperateNum;

            if (newN <= 0)
            {
                if (isLeftUp)
                {
                    parentController.leftUpN = 0;
                }
                else
                {
                    parentController.leftDownN = 0;
                }
            }
            else if (newN >= GlobalConfig.GetInstance().GetHeroMaxLv())
            {
                if (isLeftUp)
                {
                    parentController.leftUpN = GlobalConfig.GetInstance().GetHeroMaxLv();
                }
                else
                {
                    parentController.leftDownN = GlobalConfig.GetInstance().GetHeroMaxLv();
                }
            }
            else
            {
                if (isLeftUp)
                {
                    parentController.leftUpN = newN;
                }
                else
                {
                    parentController.leftDownN = newN;
                }
            }
            // The refresh updates the label and buttons and also sends both limits to the server.
            if (isLeftUp)
            {
                parentController.RefreshLeftUp();
            }
            else
            {
                parentController.RefreshLeftDown();
            }
        }
    }

    public class FriendChatOptionObjController
    {
        /// <summary>
        /// Prefab name loaded by Create.
        /// </summary>
        private const string OBJ_NAME = "friendChatPanel_option";
        private LSharpBehavior mBehavior;

        private UILabel leftUpTitle;
        private UILabel leftUpTip;
        private UILabel leftUpNum;
        private FriendChatOperateBtn leftUpSubBtn;
        private FriendChatOperateBtn leftUpSub5Btn;
        private FriendChatOperateBtn leftUpPlusBtn;
        private FriendChatOperateBtn leftUpPlus5Btn;

        private UILabel leftDownTitle;
        private UILabel leftDownTip;
        private UILabel leftDownNum;
        private FriendChatOperateBtn leftDownSubBtn;
        private FriendChatOperateBtn leftDownSub5Btn;
        private FriendChatOperateBtn leftDownPlusBtn;
        private FriendChatOperateBtn leftDownPlus5Btn;

        private UILabel rightTitle;
        private GameObject preItem;
        private UIGrid itemGrid;
        private UIScrollView scroller;

        /// <summary>
        /// Pooled blocked-player rows; entries below itemIndex are shown for the current list.
        /// </summary>
        private List<FriendChatBlackItemController> itemList = new List<FriendChatBlackItemController>();

        /// <summary>
        /// Public so FriendChatOperateBtn can write them; leftUpN is sent as "msgLevel" and
        /// leftDownN as "level".
        /// </summary>
        public int leftUpN;
        public int leftDownN;
        private int itemIndex;

        public FriendChatOptionObjController(LSharpBehavior behavior)
        {
            mBehavior = behavior;

            leftUpTitle = mBehavior.GetLabel("leftUpLabel");
            leftUpTip = mBehavior.GetLabel("leftUpTip");
            leftUpNum = mBehavior.GetLabel("up_select_num_label");

            leftDownTitle = mBehavior.GetLabel("leftDownLabel");
            leftDownTip = mBehavior.GetLabel("leftDownTip");
            leftDownNum = mBehavior.GetLabel("select_num_label");

            rightTitle = mBehavior.GetLabel("rightLabel");
            preItem = mBehavior.GetCtrl("blackListItem");
            itemGrid = mBehavior.GetGrid("itemGrid");
            scroller = mBehavior.GetCtrl("scrolPanel").GetComponent<UIScrollView>();

            // Upper buttons adjust leftUpN and lower buttons adjust leftDownN, each side with
            // steps -1, -5, +1 and +5.
            leftUpSubBtn = new FriendChatOperateBtn(this, mBehavior.GetCtrl("up_sub_btn").transform, -1, true);
            leftUpSub5Btn = new FriendChatOperateBtn(this, mBehavior.GetCtrl("up_sub5_btn").transform, -5, true);
            leftUpPlusBtn = new FriendChatOperateBtn(this, mBehavior.GetCtrl("up_plus_btn").transform, 1, true);
            leftUpPlus5Btn = new FriendChatOperateBtn(this, mBehavior.GetCtrl("up_plus5_btn").transform, 5, true);

            leftDownSubBtn = new FriendChatOperateBtn(this, mBehavior.GetCtrl("sub_btn").transform, -1, false);
            leftDownSub5Btn = new FriendChatOperateBtn(this, mBehavior.GetCtrl("sub5_btn").transform, -5, false);
            leftDownPlusBtn = new FriendChatOperateBtn(this, mBehavior.GetCtrl("plus_btn").transform, 1, false);
            leftDownPlus5Btn = new FriendChatOperateBtn(this, mBehavior.GetCtrl("plus5_btn").transform, 5, false);
        }

        public static FriendChatOptionObjController Create(GameObject parent, FriendChatPanelController parentCtrl)
        {
            // Loads the prefab, attaches it under parent, gets its controller and runs Init with
            // the chat panel controller.
            GameObject obj = AssetBundleLoad.Instance.CreateGameObject(OBJ_NAME);
            NGUIUtility.SetParent(obj, parent);
            FriendChatOptionObjController result = BaseBehavior.GetControllerObj<FriendChatOptionObjController>(obj);
            result.Init(parentCtrl);
            return result;
        }

        private void Init(FriendChatPanelController parentCtrl)
        {
            InitStaticPart();
            RefreshLeftUp();
            RefreshLeftDown();
            RefreshRight();

            // Every UIPanel inside this prefab is set one depth above the chat panel so the
            // options draw over it.
            UIPanel[] uiPanels = mBehavior.transform.GetComponentsInChildren<UIPanel>();
            foreach (var panel in uiPanels)
            {
                panel.depth = parentCtrl.uiPanel.depth + 1;
            }
        }

        private void InitStaticPart()
        {
            leftUpTitle.text = LanguageManager.GetInstance().GetText("chat_msg_level_limit");
            leftUpTip.text = LanguageManager.GetInstance().GetText("chat_msg_level_limit_desc");

            // Starting values come from FriendChatDataManager, which ConfirmSuccess updates after
            // each accepted server update.
            leftUpN = FriendChatDataManager.GetInstance().msgLimitLevel;

            leftDownTitle.text = LanguageManager.GetInstance().GetText("add_friend_level_limit");
            leftDownTip.text = LanguageManager.GetInstance().GetText("add_friend_level_limit_desc");

            leftDownN = FriendChatDataManager.GetInstance().requestLimitLevel;

            rightTitle.text = LanguageManager.GetInstance().GetText("player_blacklist_title");

            // With this set, hidden pooled rows take no slot when the grid repositions.
            itemGrid.inactiveSelfHide = true;
        }

        public void RefreshLeftUp()
        {
            leftUpNum.text = leftUpN.ToString();

            // Decrease buttons stay usable while the value is above 0 and increase buttons while
            // it is below the hero max level, matching the clamp in FriendChatOperateBtn.
            leftUpSubBtn.SetActive(leftUpN > 0);
            leftUpSub5Btn.SetActive(leftUpN > 0);
            leftUpPlusBtn.SetActive(leftUpN < GlobalConfig.GetInstance().GetHeroMaxLv());
            leftUpPlus5Btn.SetActive(leftUpN < GlobalConfig.GetInstance().GetHeroMaxLv());
            // Also runs twice during Init, so opening the panel sends two update requests with the
            // stored values.
            UpDataToServer();
        }

        public void RefreshLeftDown()
        {
            leftDownNum.text = leftDownN.ToString();

            leftDownSubBtn.SetActive(leftDownN > 0);
            leftDownSub5Btn.SetActive(leftDownN > 0);
            leftDownPlusBtn.SetActive(leftDownN < GlobalConfig.GetInstance().GetHeroMaxLv());
            leftDownPlus5Btn.SetActive(leftDownN < GlobalConfig.GetInstance().GetHeroMaxLv());
            UpDataToServer();
        }

        private void RefreshRight()
        {
            // Request 22014 carries the player's gpId; the reply lists blocked players under
            // "blacklistInfo".
            SocketNetCommand jsonMsg = new SocketNetCommand(mBehavior, 22014, LoadFriendBackList);
            jsonMsg.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            SocketManager.GetInstance().Send(jsonMsg);
        }

        private void LoadFriendBackList(JsonValue jsonValue)
        {
            List<FriendInfo> infoList = FriendManager.ParseFriendList(jsonValue.Get("blacklistInfo"));
            // Restarting at index 0 reuses existing rows for the new list, and DisableUselessObj
            // hides rows beyond its length.
            itemIndex = 0;
            foreach (var informationData in infoList)
            {
                GetOrCreateItem(informationData);
            }
            DisableUselessObj();
            itemGrid.Reposition();
            scroller.ResetPosition();
        }

        private FriendChatBlackItemController GetOrCreateItem(FriendInfo info)
        {
            // Reuses the next pooled row when one exists, else clones the template into the grid;
            // itemIndex advances either way.
            if (itemIndex < itemList.Count)
            {
                FriendChatBlackItemController result = itemList[itemIndex++];
                result.Init(info);
                result.SetActive(true);
                return result;
            }
            itemIndex++;
            FriendChatBlackItemController ctrl = FriendChatBlackItemController.Create(preItem, itemGrid.gameObject, info, OnRemoveItem);
            itemList.Add(ctrl);
            return ctrl;
        }

        /// <summary>
        /// A row calls this when it is removed, so the grid closes the gap and the scroll view
        /// updates its position.
        /// </summary>
        private void OnRemoveItem()
        {
            itemGrid.Reposition();
            scroller.UpdatePosition();
        }

        private void DisableUselessObj()
        {
            for (var i = itemIndex; i < itemList.Count; i++)
            {
                itemList[i].SetActive(false);
            }
        }

        private void UpDataToServer()
        {
            SocketNetCommand msg = new SocketNetCommand(22017, ConfirmSuccess);
            // Request 22017 sends type 0 and both limits, not only the one that changed.
            msg.AddField("type", 0);
            msg.AddField("level", leftDownN);
            msg.AddField("msgLevel", leftUpN);
            SocketManager.GetInstance().Send(msg);
        }

        private void ConfirmSuccess(JsonValue json)
        {
            // Copies the values current when the reply arrives, not those sent, into
            // FriendChatDataManager, so the next panel starts from them.
            FriendChatDataManager.GetInstance().msgLimitLevel = leftUpN;
            FriendChatDataManager.GetInstance().requestLimitLevel = leftDownN;
        }
    }
}
