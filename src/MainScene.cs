using UnityEngine;

/// <summary>
/// The home scene the player enters after login, with the main scene's resources around it.
/// </summary>
public class MainScene : HTScene
{
	// True right after the role was created.
	private bool isNewRole_;

	public MainScene(bool isNewRole) : base("MainScene")
	{
		isNewRole_ = isNewRole;
	}

	public override void Enter()
	{
		StatManager.GetInstance().OnNetStat(DotNetType.InGame);
		if (MainSceneRes.GetInstance() == null)
		{
			MainSceneRes.CreateInstance();
		}
		// A new role's first entry tells the story, whose end plays the guide battle (which marks
		// itself played).
		if (isNewRole_ && PlayerPrefs.GetString(SessionManager.GetInstance().GetLoginId() + "PlayedStartBattle") != "played")
		{
			AssetBundleLoad.Instance.CreateGameObject(GuideStoryBlackControl.GUI_PATH);
		}
		// Back from a battle: the screens it was entered from open again.
		JsonValue naviPath = ReductionManager.GetInstance().GetReductNaviPath();
		ReductionManager.GetInstance().SetReductNaviPath(null);
		NavigationManager.Instance.OpenPage(naviPath);
	}
}
