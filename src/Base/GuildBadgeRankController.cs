/*
 * Shows a ranking of guilds by badge count. Create instantiates the panel and returns the
 * controller attached to it. The constructor sets up the window frame, the endless list and the
 * hidden row template, then calls Init. Init sends a request that has no parameters. On success
 * the "ranks" array is turned into GuildFightBadgeRankInfo objects, and the endless list is sized
 * to that count. OnInitItem then hands each row its entry through
 * GuildBadgeRankItemController.Refresh. A failure shows a short tip, and closing ends the root
 * UIComponent.
 */
using UnityEngine;
using Game.UI;
using Net;

namespace Base
{
	public class GuildBadgeRankController
	{
		//============== 常量 ==============
		private const string GUI_PATH = "GuildBadgeRankPanel";

		//============== 变量 ==============
		// Logic
		private LSharpBehavior mBehavior;

		// GameUI
		private UIComponent mRoot;

		private BaseStandWindowUiController mUiController;

		private GuildStandEndlessListController mEndlessList;

		private GameObject mPreItem;

		// Model
		private GuildFightBadgeRankInfo[] mGuildFightBadgeRankInfo;
		//============== 公开方法 ==============

		public GuildBadgeRankController(LSharpBehavior behavior)
		{
			// Logic
			mBehavior = behavior;

			// GameUI
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();

			mUiController = new BaseStandWindowUiController(mBehavior, GuildLanguageString.GetInstance().guild_title_badge_rank);
			mUiController.actOnClose = OnClose;

			mEndlessList = new GuildStandEndlessListController(mBehavior);

			mPreItem = mBehavior.GetCtrl("guild_badgerankitem_go");
			mPreItem.SetActive(false);

			// The request is sent from the constructor, which is why Create needs no argument.
			Init();
		}

		public static GuildBadgeRankController Create()
		{
			GameObject gui = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			return BaseBehavior.GetControllerObj<GuildBadgeRankController>(gui);
		}

		//============== 内部方法 ==============

		private void Init()
		{
			SendGetGuildFightBadgeRankInfo();
		}

		private void SendGetGuildFightBadgeRankInfo()
		{
			// Response handlers are bound here; the success handler replaces the whole rank array.
			SocketNetCommand command = new SocketNetCommand(mBehavior, (short)ServiceEvent.GUILD_ALLIENCE_BATTLE_BADGE, GetGuildFightBadgeRankInfo,
			                                                GetGuildFightBadgeRankInfoFail);
			SocketManager.GetInstance().Send(command);
		}

		private void GetGuildFightBadgeRankInfo(JsonValue jsonValue)
		{
			JsonValue json = jsonValue.Get("ranks");
			int count = json.GetLength();
			// The array is rebuilt on each success; a count of 0 gives an empty array and an empty
			// list.
			mGuildFightBadgeRankInfo = new GuildFightBadgeRankInfo[count];
			for(int i = 0; i < count; i++)
			{
				mGuildFightBadgeRankInfo[i] = new GuildFightBadgeRankInfo(json.Get(i));
			}
			// The list is set up after the array is filled, because OnInitItem indexes into it.
			mEndlessList.endlessList.Init(OnInitItem, count, mPreItem);
		}

		private void GetGuildFightBadgeRankInfoFail(JsonValue jsonValue)
		{
			GuildCommonFunc.CreateWeakTipFromKey(GuildLanguageString.GetInstance().guild_tip_get_badge_info_fail);
		}

		private void OnInitItem(GameObject go, int realIndex)
		{
			GuildBadgeRankItemController ctrl = BaseBehavior.GetControllerObj<GuildBadgeRankItemController>(go);
			// realIndex runs from 0 to count - 1, the count passed to the list.
			ctrl.Refresh(mGuildFightBadgeRankInfo[realIndex]);
		}

		//---------------------------------------------------------------------------
		void OnClose()
		{
			mRoot.End();
		}
	}
}
