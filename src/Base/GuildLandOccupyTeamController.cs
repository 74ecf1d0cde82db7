using UnityEngine;

namespace Base
{
	/// <summary>
	/// Team setup of one territory (chapter) of the guild land occupation.
	/// </summary>
	public class GuildLandOccupyTeamController
	{
		private const string PANEL_NAME = "GuildLandOccupyTeamPanel";
		private LSharpBehavior mBehavior;
		private UILabel mTitleLab;
		private int mChapterId;

		public GuildLandOccupyTeamController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mTitleLab = mBehavior.GetLabel("chapter_name");
			UIEventListener.Get(mBehavior.GetCtrl("exit_btn")).onClick = OnExit;
		}

		public static GuildLandOccupyTeamController Create(int chapterId)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
			GuildLandOccupyTeamController controller = BaseBehavior.GetControllerObj<GuildLandOccupyTeamController>(go);
			controller.Init(chapterId);
			return controller;
		}

		private void Init(int chapterId)
		{
			mChapterId = chapterId;
			GuildLandOccupyConfig config = GuildManager.GetInstance().GetGuildLandOccupyConfig(mChapterId);
			mTitleLab.text = config != null ? LanguageManager.GetInstance().GetText(config.GetTitle()) : string.Empty;
		}

		private void OnExit(GameObject go)
		{
			mBehavior.GetComponent<UIComponent>().End();
		}
	}
}
