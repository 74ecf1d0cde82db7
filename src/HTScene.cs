using UnityEngine;

/// <summary>
/// One scene of the game (login, main, battle ...). HTSceneManager enters one at a time.
/// </summary>
public class HTScene
{
	protected string name_;
	protected SceneBackUIState backUIState_ = SceneBackUIState.none;

	public HTScene(string name)
	{
		name_ = name;
	}

	public string GetName()
	{
		return name_;
	}

	public SceneBackUIState GetSceneBackUIState()
	{
		return backUIState_;
	}

	public virtual void Init()
	{
	}

	public virtual void Enter()
	{
	}

	public virtual void Exit()
	{
	}
}
