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

	// Leaving the scene also closes the panels opened on it (role creation, notices...).
	public override void Exit()
	{
		UIManager.GetInstance().CloseAllUI(false, true);
		Object.Destroy(loginPanel_);
	}
}
