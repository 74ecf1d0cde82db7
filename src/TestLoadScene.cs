using UnityEngine;

/// <summary>
/// The login scene (its name is the one the code checks for): shows the login panel, whose
/// LoginManager runs the login states.
/// </summary>
public class TestLoadScene : HTScene
{
	private const string LOGIN_PANEL = "LoginPanel";

	private GameObject loginPanel_;

	public TestLoadScene() : base("TestLoadScene")
	{
	}

	public override void Enter()
	{
		loginPanel_ = AssetBundleLoad.Instance.CreateGameObject(LOGIN_PANEL);
	}

	public override void Exit()
	{
		Object.Destroy(loginPanel_);
	}
}
