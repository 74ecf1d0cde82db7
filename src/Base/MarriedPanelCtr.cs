/*
 * Drives the marriage panel. On Awake it sends two requests, one for couple intimacy and one for
 * the partner's account details, wires the button handlers and fills the labels, the ring icon,
 * the wedding date and one row per marriage daily task along with their rewards. RefreshBtn
 * recomputes which buttons are visible from MarriageManager state and task completion, and each
 * partner action first passes IsCanDo. The partner fields stored by OnGetMarriedInfoSuccess are
 * later handed to the VIP panel by OnCharge. OnResume, raised by the root component, refreshes
 * rows and buttons and repeats both requests; closing or a successful divorce ends the root.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Base;
using com.alderio.NethodUtility;

namespace Base {
	public class MarriedPanelCtr : MonoBehaviour
	{
		public UIComponent mRoot;
		public UILabel mTitleLab;
		public UILabel mRingName;

		public UILabel mCoupleName;
		public UILabel mCoupleNameLab;


		public UILabel mMarriedDay;
		public UILabel mMarriedDayLab;


		public UILabel mIntimacy;
		public UILabel mIntimacyLab;
		public UILabel mLookLab;

		public UILabel mDownTitle;



		public UILabel mRewardLab;

		public UILabel mGetLab;
		public UILabel mDisGetLab;

		public UILabel mRingBtnLab;
		public UILabel mFlowerBtnLab;
		public UILabel mSendMoneyBtnLab;
		public UILabel mGetMoneyBtnLab;
		public UILabel mDivorceBtnLab;

		public UILabel mChargeBtnLab;
		public UILabel mBuyFashionBtnLab;


		public GameObject mTaskRewardParent;
		public GameObject mTaskRewardItem;

		public GameObject mGetBtn;
		public GameObject mDisGetBtn;
		public GameObject mRingBtn;
		public GameObject mFlowerBtn;

		public GameObject mSendMoneyBtn;
		public GameObject mGetMoneyBtn;
		public GameObject mDivorceBtn;
		public GameObject mChargeBtn;
		public GameObject mBuyFashionBtn;

		public GameObject mCloseBtn;
		public GameObject mReceivedObj;
		public UISprite mRingIcon;

		public GameObject mTaskItem;
		public GameObject mItemParent;

		public GameObject close_bg;

		public RedPacketEffetCtr mEffectCtr;
		public GameObject RedPacketEffect;
		/// <summary>
		/// Partner account details filled by OnGetMarriedInfoSuccess and passed on by OnCharge;
		/// until that reply arrives they stay zero or empty.
		/// </summary>
		private int targetAccountType;
		private int targetAreaId;

		/// <summary>
		/// One controller per task row, built by InitTask; OnResume, RefreshBtn and OnGet read
		/// completion from these entries, so an empty list counts as every task being complete.
		/// </summary>
		List<MarriedTaskItemCtr> taskItems_ = new List<MarriedTaskItemCtr>();

		private string targetGpId = string.Empty;
		private string targetLoginId = string.Empty;
		private string targetRoleName = string.Empty;

		/// <summary>
		/// Guards SendGetTeamInfo against overlapping requests: cleared when a request is sent, set
		/// back on success or on failure.
		/// </summary>
		private bool isShow = true;
		
		/// <summary>
		/// The requests go out before Init builds the task rows, but their replies only touch the
		/// intimacy label and the partner fields, never task state.
		/// </summary>
		public void Awake()
		{
			mEffectCtr = BaseBehavior.GetControllerObj<RedPacketEffetCtr>(RedPacketEffect);
			RequestIntimacy();
			AddLisster();
			Init();
		}


	
		
		public void AddLisster()
		{
			// OnResume is registered with this object's instance id as its key.
			mRoot.AddEventListener("OnResume", OnResume, gameObject.GetInstanceID().ToString());

			UIEventListener.Get(mGetBtn).onClick = OnGet;
			// Both the enabled and the disabled claim button route to OnGet, which repeats the
			// completion check and shows a tip when a task is unfinished.
			UIEventListener.Get(mDisGetBtn).onClick =OnGet;
			UIEventListener.Get(mRingBtn).onClick = OnRingPanel;
			UIEventListener.Get(mFlowerBtn).onClick = OnFlowerPanel;
			UIEventListener.Get(mSendMoneyBtn).onClick = OnSendMoney;
			// Send and receive share one handler; OnSendMoney branches on MoneyPacket to decide
			// which action runs.
			UIEventListener.Get(mGetMoneyBtn).onClick = OnSendMoney;
			UIEventListener.Get(mDivorceBtn).onClick = OnDivorceBtn;
			UIEventListener.Get(mChargeBtn).onClick = OnCharge;
			UIEventListener.Get(mBuyFashionBtn).onClick = OnBuyFahsion;
			UIEventListener.Get(mCloseBtn).onClick = OnClose;

			UIEventListener.Get(mLookLab.gameObject).onClick = OnShowDetail;
			UIEventListener.Get(close_bg).onClick=OnClose;

		}

		private void OnBuyFahsion(GameObject go)
		{
			BuyFashionPanelCtr.Create();
		}

		private void OnCharge(GameObject go)
		{
		    // Opens the VIP panel aimed at the partner; if the married info reply has not arrived
		    // yet, empty strings and zeros are passed.
		    GameObject refer = AssetBundleLoad.Instance.CreateGameObject("OtherVipPanel");
		    OtherVipController controller = BaseBehavior.GetControllerObj<OtherVipController>(refer);
		    controller.InitTargetInfo(targetGpId,targetLoginId,targetAccountType,targetAreaId,targetRoleName);
		}

		public void OnResume(GameObject go)
		{

			// Rows are refreshed before RefreshBtn because the button state is derived from row
			// completion; server data is requested last.
			for (int i = 0; i < taskItems_.Count; i++)
			{
				taskItems_[i].Refresh();
			}
			RefreshBtn();
			RequestIntimacy();
		}

		public void RequestIntimacy()
		{
			// Two independent requests: the intimacy value, and the partner's details keyed by
			// MarriageManager.mCouple as a string.
			SocketNetCommand command = new SocketNetCommand(28116, OnIntimacySuccess,OnIntimacyFail);
			SocketManager.GetInstance().Send(command);
		    command = new SocketNetCommand(20030, OnGetMarriedInfoSuccess, OnGetMarriedInfoFail);
		    command.AddField("targetGpId", MarriageManager.GetInstance().mCouple.ToString());
		    SocketManager.GetInstance().Send(command);
		}

		public void OnIntimacyFail(JsonValue json)
		{
			int sc = json.Get("sc").GetInt();
			// Only status 9604 clears the married flag, shows the no-couple tip and closes the
			// panel; other failure codes are ignored.
			if (sc == 9604)
			{
				MarriageManager.GetInstance().isMarried = false;
				WeakTipController.Create(LanguageManager.GetInstance().GetText("NotHasCouple"),true);
				mRoot.End();
			}

        }

        public void OnIntimacySuccess(JsonValue json)
		{
			mIntimacyLab.text = json.Get("coupleIntimacy").GetString();
		}

		public void OnGetMarriedInfoSuccess(JsonValue json)
		{
			// Each field is copied only when its key is present, so a partial reply leaves earlier
			// values in place.
			if (json.HasKey("targetGpId"))
			{
				targetGpId = json.Get("targetGpId").GetString();

			}
			if (json.HasKey("loginId"))
			{
				targetLoginId = json.Get("loginId").GetString();

			}
			if (json.HasKey("accountType"))
			{
				targetAccountType = json.Get("accountType").GetInt();

			}
			if (json.HasKey("areaId"))
			{
				targetAreaId = json.Get("areaId").GetInt();

			}
			if (json.HasKey("roleName"))
			{
				targetRoleName = json.Get("roleName").GetString();

			}
		}

		public void OnGetMarriedInfoFail(JsonValue json)
		{
			
		}

		public void Init()
		{
			
			mChargeBtnLab.text = LanguageManager.GetInstance().GetText("married_charge");
			mBuyFashionBtnLab.text = LanguageManager.GetInstance().GetText("buy_fashion");
			mTitleLab.text = LanguageManager.GetInstance().GetText("married_panel_title");

			
			// The ring art is chosen by ring level; for example, a config with iconId_ 3 gives the
			// sprite name "ring3".
			MarriageRingLevelConfig config = MarriageManager.GetInstance().GetRingLevelConfig(MarriageManager.GetInstance().mRingLevel);
			mRingIcon.spriteName = "ring" + config.iconId_;
			mRingName.text = LanguageManager.GetInstance().GetText(config.nameKey_);


			mCoupleName.text = LanguageManager.GetInstance().GetText("MateLabel")+":";
			mCoupleNameLab.text = PlayerInfo.GetInstance().CoupleName_;

			mMarriedDay.text = LanguageManager.GetInstance().GetText("married_time");
			// mMarriedTime is converted from seconds to a DateTime and shown in local time as
			// year/month/day.
			DateTime dateTime = BJUtility.ToDataTimeSec(MarriageManager.GetInstance().mMarriedTime).ToLocalTime();

			mMarriedDayLab.text = dateTime.ToString("yyyy/MM/dd");

			mIntimacy.text = LanguageManager.GetInstance().GetText("IntimacyLab")+":";
			mLookLab.text = LanguageManager.GetInstance().GetText("show_detail_lab");
			mDownTitle.text = LanguageManager.GetInstance().GetText("married_task_title");

			mRewardLab.text = LanguageManager.GetInstance().GetText("married_reward_lab");

			// Both claim button states carry the same text; only which object is active differs.
			mGetLab.text = LanguageManager.GetInstance().GetText("get_vitality");
			mDisGetLab.text = LanguageManager.GetInstance().GetText("get_vitality");

			mRingBtnLab.text = LanguageManager.GetInstance().GetText("MarriageRingPanelTitle");
			mFlowerBtnLab.text = LanguageManager.GetInstance().GetText("SendFlowerBtnLabel");
			mSendMoneyBtnLab.text = LanguageManager.GetInstance().GetText("married_send_money");
			mGetMoneyBtnLab.text = LanguageManager.GetInstance().GetText("married_get_money");
			mDivorceBtnLab.text = LanguageManager.GetInstance().GetText("divorce_lab");

			// InitTask must run before RefreshBtn, since RefreshBtn reads completion from the rows
			// InitTask creates.
			InitTask();
			RefreshBtn();
		}

		public void InitTask()
		{

			// taskItems_ is not cleared here, so each call appends one new row per entry of the
			// marriage task map.
			foreach (var item in DailyTaskManager.GetInstance().GetMarriageTaskMap())
			{
				GameObject go = NGUITools.AddChild(mItemParent, mTaskItem);
				go.SetActive(true);
				// MarriedTaskItemCtr is a plain class, not a component; Init finds its labels and
				// go button among the cloned row's children, and mTaskId must be set before
				// Refresh.
				MarriedTaskItemCtr ctr = new MarriedTaskItemCtr();
				ctr.Init(go);
				ctr.mTaskId = item.Key;
				ctr.Refresh();

				taskItems_.Add(ctr);
			}
			// repositionNow makes the NGUI grid lay out the new children.
			mItemParent.GetComponent<UIGrid>().repositionNow = true;
			RefreshReward();
		}


		public void RefreshReward()
		{
				
			// Existing reward icons are removed first, so repeated calls rebuild the row rather
			// than append to it.
			BJUtility.PurgeChildren(mTaskRewardParent, false, false);

            List<KnapsackItem> tmpItems = new List<KnapsackItem>();
            foreach (var item in DailyTaskManager.GetInstance().GetMarriageTaskMap())
            {

                // Every task's reward items are added into tmpItems, so a single reward row covers
                // all marriage tasks.
                EquipmentRecycleRewardInfo.AddReward( tmpItems,item.Value.GetRewardInfo().GetItems());
            }
            foreach (var item in tmpItems)
            {
                GameObject go = NGUITools.AddChild(mTaskRewardParent, mTaskRewardItem);
                go.SetActive(true);
                KnapsackItemController controller = BaseBehavior.GetControllerObj<KnapsackItemController>(go);
                controller.Refresh(item, false, false);
                controller.RefreshSmallAtlas();
            }
		    mTaskRewardParent.GetComponent<UIGrid>().repositionNow = true;
		}

		/// <summary>
		/// Gate for partner actions: returns false and shows a tip when the player is not married.
		/// </summary>
		public bool IsCanDo()
		{
			if (!MarriageManager.GetInstance().isMarried)
			{
				WeakTipController.Create(LanguageManager.GetInstance().GetText("no_marriaged_tip"), true);
				return false;
			}
			return true;
		}

		public void RefreshBtn()
		{
			
		    // A pending red packet (MoneyPacket > 0) swaps the send button for the receive button.
		    if (MarriageManager.GetInstance().MoneyPacket>0)
		    {
		        mSendMoneyBtn.SetActive(false);
                mGetMoneyBtn.gameObject.SetActive(true);
		    }
            else
            {

                mSendMoneyBtn.SetActive(true);

                mGetMoneyBtn.SetActive(false);
            }
			// Three outcomes: already received shows the received mark; any unfinished task shows
			// the disabled button; all finished, or no tasks at all, shows the active claim
			// button.
			if (MarriageManager.GetInstance().IsReceive)
			{
				mDisGetBtn.SetActive(false) ;
				mReceivedObj.SetActive(true);
				mGetBtn.SetActive(false);
			}
			else
			{
				for (int i = 0; i < taskItems_.Count; i++)
				{
					// Returns at the first unfinished task, leaving the disabled state set.
					if (!taskItems_[i].isComplete())
					{
						mDisGetBtn.SetActive(true);
						mReceivedObj.SetActive(false);
						mGetBtn.SetActive(false);
						return;
					}
				}
				mDisGetBtn.SetActive(false);
				mReceivedObj.SetActive(false);
				mGetBtn.SetActive(true);
			}

		}

		public void OnClose(GameObject go)
		{
			MarriageManager.GetInstance().RefreshNotif();
			mRoot.End();
		}

		public void OnDivorceBtn(GameObject go)
		{
			if (!IsCanDo())
			{
				return;
			}

			// Divorce is passed as the confirm callback, so the divorce request is sent only from
			// there.
			ConfirmDlg.CreateConfirm(Divorce, null,
			  LanguageManager.GetInstance().GetText("divorce_tip"),
			  LanguageManager.GetInstance().GetText("p_r_title_bar_label"),
			  LanguageManager.GetInstance().GetText("p_r_bot_yes_btn_label"),
			  LanguageManager.GetInstance().GetText("p_r_bot_no_btn_label"));
		}
		public void Divorce(GameObject go)
		{
			SocketNetCommand command = new SocketNetCommand(28117, OnSuccess, OnFail);
			SocketManager.GetInstance().Send(command);
		}
		public void OnSuccess( JsonValue json)
		{
			// On success the married flag, the partner name and the title type are reset, with the
			// title set to 0 through SendType, before the panel closes.
			MarriageManager.GetInstance().isMarried = false;
			PlayerInfo.GetInstance().CoupleName_ =string.Empty;
			SendType(0);
			OnClose(null);
		}

		/// <summary>
		/// Sends a title change only when type differs from TitleType_; the local value is updated
		/// only inside the success callback.
		/// </summary>
		public static void SendType(int type)
		{
			if (PlayerInfo.GetInstance().TitleType_ != type)
			{
				SocketNetCommand command = new SocketNetCommand(20029, delegate(JsonValue json)
				{
					PlayerInfo.GetInstance().TitleType_ = type;
				});
				command.AddField("type", type);
				SocketManager.GetInstance().Send(command);
			}
		}

		public void OnFail(JsonValue json)
		{

		}


		public void OnSendMoney(GameObject go)
		{
		    // With a pending red packet the button claims it; otherwise it runs the eligibility
		    // checks and then opens the send dialog.
		    if (MarriageManager.GetInstance().MoneyPacket>0)
		    {
		        SocketNetCommand command = new SocketNetCommand(28119, (JsonValue json) =>
		        {
		            // Success and failure both zero MoneyPacket and refresh the buttons, so the
		            // receive button hides either way; only success plays the effect with the
		            // reply.
		            MarriageManager.GetInstance().MoneyPacket = 0;
		            RefreshBtn();
		            mEffectCtr.Init(json);

		        }, (JsonValue json) =>
		        {
		            MarriageManager.GetInstance().MoneyPacket = 0;
		            RefreshBtn();
		        });
		        SocketManager.GetInstance().Send(command);
		    }
		    else
		    {
		        if (!IsCanDo())
		        {
		            return;
		        }

		        // Both failure tips below use the same text, formatted with both limits.
		        int vipminlevel =
		            GlobalConfig.GetInstance().GetGameIntByKey("sendMoneyGiftVipLimit", 0);
		        int marriedmindays =
		            GlobalConfig.GetInstance().GetGameIntByKey("sendMoneyGiftMarryDayLimit", 0);
		        if (PlayerInfo.GetInstance().GetVipLevel() < vipminlevel)
		        {
		            WeakTipController.Create(string.Format(LanguageManager.GetInstance().GetText("send_money_day_vip_enough"),vipminlevel,marriedmindays), true);
		            return;
		        }

		        // Days are turned into seconds: with a day limit of 7, timeLimit is 604800, so a
		        // couple married 6 days ago (518400 s) is refused.
		        long timeLimit = 86400*marriedmindays;

		        if (GameManager.GetInstance().GetCurrentTime() - MarriageManager.GetInstance().mMarriedTime < timeLimit)
		        {
		            WeakTipController.Create(string.Format(LanguageManager.GetInstance().GetText("send_money_day_vip_enough"), vipminlevel, marriedmindays), true);
		            return;
		        }

		        RedPacketCtr.Create();
		    }

			
		}
		
		public void OnFlowerPanel(GameObject go)
		{

			if (!IsCanDo())
			{
				return;
			}

			// The flower panel is opened for the partner, identified by mCouple as a string.
			MainZonePanelCtr.CreateFlower(MarriageManager.GetInstance().mCouple.ToString());
		}
		

		public void OnRingPanel(GameObject go)
		{
			if (!IsCanDo())
			{
				
				return;
			}
			// The MaskLayerProducer on the new ring panel is destroyed right after creation, so
			// that panel opens without it.
			MaskLayerProducer producer = MarriageRingPanelCtr.Create().gameObject.GetComponent<MaskLayerProducer>();
			Destroy(producer);
		}

		//领取
		public void OnGet(GameObject go)
		{

			// The claim is refused when not married, silently when already received, and with a
			// tip when any task is unfinished; only then is the request sent.
			if (!IsCanDo())
			{
				return;
			}
			if (MarriageManager.GetInstance().IsReceive)
			{
				return ;
			}

			for (int i = 0; i < taskItems_.Count; i++)
			{
				if (!taskItems_[i].isComplete())
				{
					WeakTipController.Create(LanguageManager.GetInstance().GetText("need_all_task_complete_tip"), true);
					return;
				}
			}

			SocketNetCommand command = new SocketNetCommand(22611, SuccessGet, FailGet);
			SocketManager.GetInstance().Send(command);
		}

		public void SuccessGet(JsonValue json)
		{
			// The received flag is set before RefreshBtn, so the received mark replaces the claim
			// button; ProcessCurrency handles the returned reward data.
			MarriageManager.GetInstance().IsReceive = true;
			MarriageManager.GetInstance().RefreshNotif();
			RewardManager.GetInstance().ProcessCurrency(json, true, false);
			RefreshBtn();
		}

		public void FailGet(JsonValue json)
		{

		}
		public void OnShowDetail(GameObject go)
		{

			if (!IsCanDo())
			{
				return;
			}
			SendGetTeamInfo();
		}

		public void SendGetTeamInfo()
		{
			// Taps while a detail request is still pending are ignored.
			if (isShow)
			{
				isShow = false;
				SocketNetCommand command = new SocketNetCommand(20011, OnGetInfoSuccess,(json)=>
				{
					isShow = true;
				});

				command.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
				// Asks for the partner's "attackTeam" info; a successful reply opens the friend
				// info panel.
				command.AddField("targetGpId", MarriageManager.GetInstance().mCouple);
				command.AddField("teamKey","attackTeam");
				SocketManager.GetInstance().Send(command);
			}
		}

		public void OnGetInfoSuccess(JsonValue jsonData)
		{
			var info = jsonData.Get("targetInfo");
			// The friend flag comes from the local friend list, not from the reply.
			FriendInfoPanelController.Create(new FriendInfo(info){ isFriend = FriendManager.GetInstance().IsFrienByGpid(MarriageManager.GetInstance().mCouple)});
			isShow = true;
		}
     }
}
