using UnityEngine;

/// <summary>
/// A scene that plays a battle from its data, then goes back to the scene it came from.
/// </summary>
public class BattlePlayerScene : HTScene
{
	private JsonValue battleData_;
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
	/// Entering the battle hands its data to the battle context that the playback reads.
	/// </summary>
	public override void Enter()
	{
		TBBattleContext.GetInstance().Init(battleData_);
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
