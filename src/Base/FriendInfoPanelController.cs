using UnityEngine;

namespace Base
{
	/// <summary>
	/// Another player's card: icon, name, level, VIP, guild and fight power, with a button to
	/// visit the player's zone. Opened from a zone it reuses that zone panel for the visit.
	/// </summary>
	public class FriendInfoPanelController
	{
		private const string PATH = "FriendInfoPanel";

		public MainZonePanelCtr mMainzonePanelCtr;

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private KnapsackIconView mIcon;
		private UILabel mNameLabel;
		private UILabel mLevelLabel;
		private UILabel mVipLabel;
		private UILabel mGuildLabel;
		private UILabel mPowerLabel;
		private GameObject mZoneBtn;
		private GameObject mCloseBtn;
		private FriendInfo mInfo;

		public FriendInfoPanelController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			mIcon = mBehavior.GetCtrl("head_icon").GetComponent<KnapsackIconView>();
			mNameLabel = mBehavior.GetLabel("name_label");
			mLevelLabel = mBehavior.GetLabel("level_label");
			mVipLabel = mBehavior.GetLabel("vip_label");
			mGuildLabel = mBehavior.GetLabel("guild_label");
			mPowerLabel = mBehavior.GetLabel("power_label");
			mZoneBtn = mBehavior.GetCtrl("zone_btn");
			mCloseBtn = mBehavior.GetCtrl("CloseBtn");
			UIEventListener.Get(mZoneBtn).onClick = OnZone;
			UIEventListener.Get(mCloseBtn).onClick = OnClose;
		}

		public static FriendInfoPanelController Create(FriendInfo info)
		{
			return Create(info, null, null);
		}

		/// <summary>
		/// Under parent when one is given, else as a panel of its own. From a chat (chatCtr) the
		/// card only shows the player.
		/// </summary>
		public static FriendInfoPanelController Create(FriendInfo info, GameObject parent, FriendChatFriendObjRightController chatCtr)
		{
			GameObject go;
			if (parent == null)
			{
				go = AssetBundleLoad.Instance.CreateGameObject(PATH);
			}
			else
			{
				go = NGUITools.AddChild(parent, AssetBundleLoad.Instance.LoadObject<GameObject>(PATH, ".prefab"));
			}
			FriendInfoPanelController ctrl = BaseBehavior.GetControllerObj<FriendInfoPanelController>(go);
			ctrl.Init(info, chatCtr == null);
			if (chatCtr != null)
			{
				// A chat contact holds only its name, icon and level: the rest is the server's card.
				SocketNetCommand command = new SocketNetCommand(20011, json => ctrl.Init(new FriendInfo(json.Get("targetInfo")) { isFriend = info.isFriend }, false));
				command.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
				command.AddField("targetGpId", info.uid.ToString());
				SocketManager.GetInstance().Send(command);
			}
			return ctrl;
		}

		private void Init(FriendInfo info, bool canVisit)
		{
			mInfo = info;
			mIcon.Refresh(info.iconId, 1, true);
			mNameLabel.text = info.nickName;
			mLevelLabel.text = info.level.ToString();
			mVipLabel.text = "VIP" + info.mVipLevel;
			mGuildLabel.text = string.IsNullOrEmpty(info.mGuildName) ? LanguageManager.GetInstance().GetText("no_guild") : info.mGuildName;
			mPowerLabel.text = info.fightPower.ToString();
			mZoneBtn.SetActive(canVisit);
		}

		private void OnZone(GameObject go)
		{
			if (mMainzonePanelCtr != null)
			{
				mMainzonePanelCtr.Refresh(mInfo.uid.ToString());
			}
			else
			{
				MainZonePanelCtr.Create(mInfo.uid.ToString());
			}
			OnClose(go);
		}

		private void OnClose(GameObject go)
		{
			if (mRoot != null)
			{
				mRoot.End();
			}
			else
			{
				Object.Destroy(mBehavior.gameObject);
			}
		}
	}
}
