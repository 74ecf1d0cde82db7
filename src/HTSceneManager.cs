using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches between the game's scenes and tells the rest of the game about each switch.
/// </summary>
public class HTSceneManager
{
	private static HTSceneManager instance_;

	private HTScene currentScene_;
	// The scene kept under a storeContent scene, and its panels hidden meanwhile.
	private HTScene storedScene_;
	private List<GameObject> storedPanels_ = new List<GameObject>();

	public static HTSceneManager GetInstance()
	{
		if (instance_ == null)
		{
			instance_ = new HTSceneManager();
		}
		return instance_;
	}

	public HTScene GetCurrentScene()
	{
		return currentScene_;
	}

	public bool IsScene(string name)
	{
		return currentScene_ != null && currentScene_.GetName() == name;
	}

	/// <summary>
	/// Leaves the current scene (or keeps it under a storeContent scene) and enters the given one.
	/// "end_scene" carries the scene being entered, so its listeners know where the game goes.
	/// </summary>
	public void LoadScene(HTScene scene)
	{
		EventNotificationCenter.GetInstance().Broadcast(SceneEvent.PRE_START_NEW_SCENE);
		if (currentScene_ != null && scene.GetSceneBackUIState() == SceneBackUIState.storeContent)
		{
			StoreUIContext();
		}
		else if (currentScene_ != null)
		{
			currentScene_.Exit();
		}
		EventNotificationCenter.GetInstance().Broadcast<HTScene>(SceneEvent.END_SCENE, scene);
		currentScene_ = scene;
		scene.Enter();
		EventNotificationCenter.GetInstance().Broadcast(SceneEvent.START_NEW_SCENE1);
		EventNotificationCenter.GetInstance().Broadcast(SceneEvent.START_NEW_SCENE2);
	}

	/// <summary>
	/// Leaves the game for the login screen: the module managers drop the role's data first.
	/// </summary>
	public void Logout()
	{
		EventNotificationCenter.GetInstance().Broadcast(SceneEvent.LOGOUT);
		GameModuleManager.GetInstance().Clear();
		GameManager.GetInstance().CreateLSharpManagers();
		UIManager.GetInstance().CloseAllUI(true, true);
		// The home base goes, and with its main screen the world map and the other players.
		MainSceneRes.DestroyInstance();
		LoadScene(new TestLoadScene());
	}

	/// <summary>
	/// Keeps the current scene as it is, its open panels hidden, under the scene entered.
	/// </summary>
	private void StoreUIContext()
	{
		storedScene_ = currentScene_;
		storedPanels_.Clear();
		GameObject anchor = UIManager.GetInstance() != null ? UIManager.GetInstance().GetUIAnchor() : null;
		if (anchor == null)
		{
			return;
		}
		foreach (Transform child in anchor.transform)
		{
			if (child.gameObject.activeSelf)
			{
				child.gameObject.SetActive(false);
				storedPanels_.Add(child.gameObject);
			}
		}
	}

	/// <summary>
	/// Leaves the storeContent scene for the scene kept under it and shows its panels again.
	/// </summary>
	public void RecoveryUIContext()
	{
		if (storedScene_ == null)
		{
			return;
		}
		currentScene_.Exit();
		currentScene_ = storedScene_;
		storedScene_ = null;
		foreach (GameObject panel in storedPanels_)
		{
			if (panel != null)
			{
				panel.SetActive(true);
			}
		}
		storedPanels_.Clear();
		// The restored scene is current again: its listeners (MainSceneRes) show its objects.
		EventNotificationCenter.GetInstance().Broadcast(SceneEvent.START_NEW_SCENE2);
	}
}
