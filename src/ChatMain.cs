using System;
using UnityEngine;

/// <summary>
/// A single chat root that survives scene loads and is destroyed on logout.
/// </summary>
public class ChatMain : MonoBehaviour
{
	private static ChatMain instance;

	private GameObject mParent;

	public static ChatMain GetInstance()
	{
		return ChatMain.instance;
	}

	public static GameObject GetParent()
	{
		if (ChatMain.instance != null)
		{
			return ChatMain.instance.mParent;
		}
		return null;
	}

	private void Awake()
	{
		// The last object to wake replaces the static instance.
		ChatMain.instance = this;
		this.mParent = base.transform.parent.gameObject;
		// The parent is kept across scenes, so the chat UI stays alive after a scene change.
		UnityEngine.Object.DontDestroyOnLoad(base.transform.parent);
		EventNotificationCenter.GetInstance().AddListener("logout", new EventNotificationCenter.Callback(this.DestorySelf));
	}

	private void DestorySelf()
	{
		UnityEngine.Object.Destroy(ChatMain.instance.transform.parent.gameObject);
	}

	public static void Create()
	{
		// Loads the ChatRoot prefab only while no instance exists; Awake then sets the instance.
		if (ChatMain.instance == null)
		{
			AssetBundleLoad.Instance.CreateGameObject("ChatRoot");
		}
	}

	private void Update()
	{
	}
}
