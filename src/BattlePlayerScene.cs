using UnityEngine;

/// <summary>
/// A scene that plays a battle from its data, then goes back to the scene it came from.
/// </summary>
public class BattlePlayerScene : HTScene
{
	private const string FIELD_VIEW = "BattleField";

	private JsonValue battleData_;
	private GameObject field_;
	private HTScene lastScene_;
	private bool isSeries_;

	public BattlePlayerScene(JsonValue battleData, string sceneName) : base(sceneName)
	{
		battleData_ = battleData;
	}

	/// <summary>
	/// Names the scene again; isSeries marks a battle that is one of a series played in turn
	/// (the grapple's rounds).
	/// </summary>
	public void Init(string sceneName, bool isSeries)
	{
		name_ = sceneName;
		isSeries_ = isSeries;
		Init();
	}

	public bool IsSeries()
	{
		return isSeries_;
	}

	/// <summary>
	/// Entering the battle hands its data to the battle context, builds the battle field and plays
	/// the battle on it. A battle that does not keep the screens under it closes them; the way back
	/// reopens the ReductionManager's path.
	/// </summary>
	public override void Enter()
	{
		TBBattleContext.GetInstance().Init(battleData_);
		if (backUIState_ != SceneBackUIState.storeContent)
		{
			UIManager.GetInstance().CloseAllUI(false, true);
		}
		field_ = AssetBundleLoad.Instance.CreateGameObject(FIELD_VIEW);
		field_.AddComponent<TBDBattlePlayer>().Init(battleData_);
	}

	public override void Exit()
	{
		Object.Destroy(field_);
		TBViewBattleData.DestroyInstance();
	}

	public void SetBackUIState(SceneBackUIState state)
	{
		backUIState_ = state;
	}

	public void SetLastScene(HTScene scene)
	{
		lastScene_ = scene;
	}

	public HTScene GetLastScene()
	{
		return lastScene_;
	}
}
