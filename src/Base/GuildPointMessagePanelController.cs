/*
 * Shows one help text for guild points, chosen by an ExplainType. Create loads the panel, and Init
 * reads the title and body from the language table under keys built from the type's number. For
 * example, a type with value 3 reads guild_point_explain_title_3 and guild_point_explain_val_3.
 * The exit button and the background share one handler that ends the panel.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// Help panel of the guild points: the title and text of one explanation; the exit button
	/// and background close it.
	/// </summary>
	public class GuildPointMessagePanelController
	{
		private const string PANEL_NAME = "GuildPointMessagePanel";
		private LSharpBehavior mBehavior;
		private UILabel mTitleLab;
		private UILabel mContentLab;

		public GuildPointMessagePanelController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mTitleLab = mBehavior.GetLabel("guild_point_message_title");
			mContentLab = mBehavior.GetLabel("guild_point_message_val");
			UIEventListener.Get(mBehavior.GetCtrl("guild_point_message_exit_btn")).onClick = OnExit;
			UIEventListener.Get(mBehavior.GetCtrl("guild_point_message_exit_bg")).onClick = OnExit;
		}

		public static GuildPointMessagePanelController Create(ExplainType type)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
			GuildPointMessagePanelController controller = BaseBehavior.GetControllerObj<GuildPointMessagePanelController>(go);
			controller.Init(type);
			return controller;
		}

		private void Init(ExplainType type)
		{
			// The enum is cast to int, so the key ends in its number rather than its name.
			mTitleLab.text = LanguageManager.GetInstance().GetText("guild_point_explain_title_" + (int)type);
			mContentLab.text = LanguageManager.GetInstance().GetText("guild_point_explain_val_" + (int)type);
		}

		private void OnExit(GameObject go)
		{
			mBehavior.GetComponent<UIComponent>().End();
		}
	}
}
