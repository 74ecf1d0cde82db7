using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 战斗剧情对话控制器
/// scentType:剧情场景类型，该类型值以及actionIndex初始化意义以具体主逻辑代码为准
/// storyId:剧情Id，唯一值，通过scentType和storyId组合才能唯一确定剧情
/// </summary>
public class BattlePlotDialogController {
	//剧情控制器对象
	protected PlotDialogController mDialog;
	//剧情配置数据对象
	protected MainPlotConfig mConfig;
	//剧情对话是否结束
	protected bool mDialogEnd;
	//剧情Id，场景类别标识值
	protected int mScentType = -1;
	protected int mStoryId = -1;

	//构造函数
	public BattlePlotDialogController(int sceneType, int storyId) {
		mScentType = sceneType;
		mStoryId = storyId;
		Init();
	}

	//初始化数据
	protected void Init() {
		// Registers for battle start and finish; StartBattleImpl keeps the battle waiting while
		// the dialog is open.
		TBDPlayerModel.GetInstance().AddStartBattleDel(StartBattleImpl, true);
		TBDPlayerModel.GetInstance().AddFinishGameDel(OnFinishGame, true, 1);
	}

	/// <summary>
	/// 开启战斗事件处理
	/// </summary>
	/// <param name="i">i, level:玩家所在的关卡</param>
	protected IEnumerator StartBattleImpl(int i) {
		mConfig = GetPlotConfig(i);
		mDialogEnd = ShowDialog();
		// Yields every frame until OnDialogEnd sets mDialogEnd, which holds the battle start until
		// the dialog closes.
		while (!mDialogEnd) {
			yield return 1;
		}
		mConfig = null;
	}

	/// <summary>
	/// 战斗胜利后事件处理
	/// </summary>
	protected IEnumerator OnFinishGame() {
		yield return 1;
	}

	public void OnDialogEnd(GameObject o) {
		mDialogEnd = true;
		// Hides the dialog rather than destroying it, so Test reuses it on the next battle.
		mDialog.SetActive(false);
	}


	/// <summary>
	/// 显示开场对话，返回true表示当前阶段对话结束
	/// </summary>
	protected bool ShowDialog() {
		Test();
		return false;
	}

	protected MainPlotConfig GetPlotConfig(int level) {
		return null;
	}

	protected void Test() {
		// Creates the panel only once and then reuses it.
		mDialog = mDialog == null ? PlotDialogController.Create() : mDialog;
		mDialog.SetActive(true);
		List<StoryDialogConfig> list = PlotDialogController.GetTestData();
		bool canSkip = true;
		mDialog.InitBattlePlot(list, canSkip);
		// The skip callback also runs when the last line is clicked past, so both paths end via
		// OnDialogEnd.
		mDialog.SetCanSkip(canSkip, new UIEventListener.VoidDelegate(OnDialogEnd));
	}
}
