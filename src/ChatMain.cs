/*
 * Keeps a single chat root alive across scene loads. Create builds the ChatRoot prefab only while
 * no instance exists. Awake registers this object as the instance and listens for logout and
 * show-panel events, and logout destroys the whole root.
 */
using System;
using UnityEngine;

public class ChatMain : MonoBehaviour
{
	private static ChatMain instance;

	private GameObject mParent;

	// The chat view under the chat root, and its channel's label.
	public GameObject chatPanel;
	public UILabel channelLabel;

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
		ChatMain.instance = this;
		this.mParent = base.transform.parent.gameObject;
		// The parent, not just this object, is kept across loads, so the whole root survives
		// together.
		UnityEngine.Object.DontDestroyOnLoad(base.transform.parent);
		EventNotificationCenter.GetInstance().AddListener("logout", new EventNotificationCenter.Callback(this.DestorySelf));
		EventNotificationCenter.GetInstance().AddListener<ChatType>(SceneEvent.SHOW_CHAT_PANEL, ShowChatPanel);
	}

	private void OnDestroy()
	{
		EventNotificationCenter.GetInstance().RemoveListener<ChatType>(SceneEvent.SHOW_CHAT_PANEL, ShowChatPanel);
	}

	private void ShowChatPanel(ChatType channel)
	{
		// The label key is built from the channel's int value, e.g. value 2 reads chat_channel_2.
		channelLabel.text = LanguageManager.GetInstance().GetText("chat_channel_" + (int)channel);
		chatPanel.SetActive(true);
	}

	public void HideChatPanel()
	{
		chatPanel.SetActive(false);
	}

	private void DestorySelf()
	{
		UnityEngine.Object.Destroy(ChatMain.instance.transform.parent.gameObject);
	}

	public static void Create()
	{
		if (ChatMain.instance == null)
		{
			AssetBundleLoad.Instance.CreateGameObject("ChatRoot");
		}
	}

	private void Update()
	{
	}
}
