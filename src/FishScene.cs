using UnityEngine;

/// <summary>
/// The fishing scene: its view "Fish/FishScene" over the hidden main screen, playing a session of
/// one scene id. A session left unfinished in the local log is continued; otherwise the server's
/// answer starts a new one. The result panels go back to the main scene.
/// </summary>
public class FishScene : HTScene
{
	private const string SCENE_VIEW = "Fish/FishScene";

	private int sceneId_;
	private JsonValue startJson_;
	private GameObject scene_;

	/// <summary>
	/// startJson is the server's answer to the start, or null to continue the local log.
	/// </summary>
	public FishScene(int sceneId, JsonValue startJson) : base("FishScene")
	{
		sceneId_ = sceneId;
		startJson_ = startJson;
	}

	/// <summary>
	/// The session of the scene id kept in the player's local log, or null when there is none.
	/// </summary>
	public static JsonValue GetUnfinishedLog(int sceneId)
	{
		JsonValue json = BJUtility.ReadJsonFromFile(GlobalConfig.GetFishLogPath(PlayerInfo.GetInstance().GetGpId(), sceneId));
		return json == null || json.Get("root").IsNull() ? null : json;
	}

	public override void Enter()
	{
		UIManager.GetInstance().CloseAllUI(false, true);
		scene_ = Object.Instantiate(Resources.Load<GameObject>(SCENE_VIEW));
		FishManager manager = FishManager.GetInstance();
		manager.Init(sceneId_, PlayerInfo.GetInstance().GetGpId());
		if (startJson_ != null)
			manager.StartGame(startJson_);
		else
			manager.ContinueGame(GetUnfinishedLog(sceneId_));
	}

	public override void Exit()
	{
		Object.Destroy(scene_);
	}

	/// <summary>
	/// The result panel closes and the game goes back to the main scene.
	/// </summary>
	public static void BackToMainScene(GameObject resultPanel)
	{
		Object.Destroy(resultPanel);
		HTSceneManager.GetInstance().LoadScene(new MainScene(false));
	}
}
