/*
 * Shows a plot dialog before a battle for a fixed scene type and story id. Init registers
 * StartBattleImpl and OnFinishGame with TBDPlayerModel. When a battle starts, the level selects
 * the plot config through MainPlotManager. ShowDialog opens a reused PlotDialogController, and the
 * coroutine yields every frame until OnDialogEnd sets mDialogEnd, which holds the battle start
 * until the dialog closes. When the game finishes, the dialog is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 战斗剧情对话控制器
/// scentType:剧情场景类型，该类型值以及actionIndex初始化意义以具体主逻辑代码为准
/// storyId:剧情Id，唯一值，通过scentType和storyId组合才能唯一确定剧情
/// </summary>
public class BattlePlotDialogController {
	private const string STORY_DIALOG_CONFIG = "GameConfigStoryDialog";
	//剧情控制器对象
	protected PlotDialogController mDialog;
	//剧情配置数据对象
	protected MainPlotConfig mConfig;
	//剧情对话是否结束
	protected bool mDialogEnd;
	//剧情Id，场景类别标识值
	protected int mScentType = -1;
	/// <summary>
	/// The default of -1 is replaced by the constructor values before Init registers the handlers.
	/// </summary>
	protected int mStoryId = -1;

	//构造函数
	public BattlePlotDialogController(int sceneType, int storyId) {
		mScentType = sceneType;
		mStoryId = storyId;
		Init();
	}

	//初始化数据
	protected void Init() {
		TBDPlayerModel.GetInstance().AddStartBattleDel(StartBattleImpl, true);
		TBDPlayerModel.GetInstance().AddFinishGameDel(OnFinishGame, true, 1);
	}

	/// <summary>
	/// 开启战斗事件处理
	/// </summary>
	/// <param name="i">i, level:玩家所在的关卡</param>
	protected IEnumerator StartBattleImpl(int i) {
		mConfig = GetPlotConfig(i);
		// If ShowDialog returns true, there is no plot, and the loop below is skipped.
		mDialogEnd = ShowDialog();
		while (!mDialogEnd) {
			yield return 1;
		}
		// The config is cleared once the dialog is over. A later battle start fetches the config
		// again for its own level.
		mConfig = null;
	}

	/// <summary>
	/// 战斗胜利后事件处理
	/// </summary>
	protected IEnumerator OnFinishGame() {
		if (mDialog != null) {
			mDialog.Destroy();
		}
		yield return 1;
	}

	public void OnDialogEnd(GameObject o) {
		mDialogEnd = true;
		mDialog.SetActive(false);
	}


	/// <summary>
	/// 显示开场对话，返回true表示当前阶段对话结束
	/// </summary>
	protected bool ShowDialog() {
		// No plot at this level: the battle starts at once.
		if (mConfig == null) {
			return true;
		}
		// A single dialog panel is created the first time and reused for later battles.
		mDialog = mDialog == null ? PlotDialogController.Create() : mDialog;
		mDialog.SetActive(true);
		mDialog.InitBattlePlot(GetDialogs(mConfig), mConfig.CanSkip());
		// SetCanSkip must come after InitBattlePlot, because that call resets the skip callback to
		// null. OnDialogEnd also runs when the player clicks past the last line.
		mDialog.SetCanSkip(mConfig.CanSkip(), new UIEventListener.VoidDelegate(OnDialogEnd));
		return false;
	}

	protected MainPlotConfig GetPlotConfig(int level) {
		return MainPlotManager.GetInstance().GetPlot(mScentType, mStoryId, level);
	}

	/// <summary>
	/// The plot's lines, its dialogue ids looked up in the story dialog config, in the plot's order.
	/// </summary>
	protected static List<StoryDialogConfig> GetDialogs(MainPlotConfig config) {
		JsonValue rows = BJUtility.LoadJsonConfig(STORY_DIALOG_CONFIG).Get("root");
		JsonValue ids = JsonUtility.ToObjectFromJS(config.GetDialogs());
		List<StoryDialogConfig> list = new List<StoryDialogConfig>();
		// The outer loop keeps the order of the plot ids. For ids [3, 1], row 3 comes before row
		// 1. An id with no matching row is skipped, and an id that matches several rows adds each
		// of them.
		for (int i = 0; i < ids.GetLength(); i++) {
			for (int j = 0; j < rows.GetLength(); j++) {
				if (rows.Get(j).Get("id").GetInt() == ids.Get(i).GetInt()) {
					list.Add(new StoryDialogConfig(rows.Get(j)));
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Runs the dialog with the built-in test lines and skipping enabled, without using any config.
	/// </summary>
	protected void Test() {
		mDialog = mDialog == null ? PlotDialogController.Create() : mDialog;
		mDialog.SetActive(true);
		List<StoryDialogConfig> list = PlotDialogController.GetTestData();
		bool canSkip = true;
		mDialog.InitBattlePlot(list, canSkip);
		mDialog.SetCanSkip(canSkip, new UIEventListener.VoidDelegate(OnDialogEnd));
	}
}
