using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The start of the game. Its object carries the singletons the rest of the code expects; it shows
/// the splash, then the login screen, and keeps the server's clock.
/// </summary>
public class GameManager : MonoBehaviour
{
	private const float SPLASH_TIME = 2f;
	private const string UI_ROOT = "UIRoot";
	private const string LSHARP_MANAGERS = "LSharpManagers";

	private static GameManager instance_;
	private GameObject lsharpManagers_;

	// Server time in seconds when it was last set, and the real time of that moment.
	private long currentTime_;
	private float currentTimeSetAt_;

	public static GameManager GetInstance()
	{
		return instance_;
	}

	void Awake()
	{
		instance_ = this;
		DontDestroyOnLoad(gameObject);
		// Until the server tells its time, the device's clock stands in.
		SetCurrentTime(DateTimeOffset.UtcNow.ToUnixTimeSeconds());

		gameObject.AddComponent<AssetBundleLoad>();
		gameObject.AddComponent<SessionManager>();
		gameObject.AddComponent<GamePlatform>();
		gameObject.AddComponent<MobileSDKPlatformMsgHandler>();
		gameObject.AddComponent<GameModuleManager>();
		// Managers that are components of the game object (in the engine, of its prefab).
		gameObject.AddComponent<HeroManager>();
		gameObject.AddComponent<FriendManager>();
		gameObject.AddComponent<GiftManager>();
		// The unit manager hears the profile's buildings at login.
		UnitManager.GetInstance();
		StatManager.GetInstance().OnNetStat(DotNetType.StartUp);
		CreateLSharpManagers();
		// The UI root carries UIManager, its cameras and the anchor the panels hang under.
		AssetBundleLoad.Instance.CreateGameObject(UI_ROOT);
	}

	/// <summary>
	/// The managers written as LSharp controllers live on their own objects; GameModuleManager loads
	/// them with the others. A logout makes them anew: each new manager replaces the last one.
	/// </summary>
	public void CreateLSharpManagers()
	{
		if (lsharpManagers_ != null)
		{
			Destroy(lsharpManagers_);
		}
		lsharpManagers_ = AssetBundleLoad.Instance.CreateGameObject(LSHARP_MANAGERS);
		DontDestroyOnLoad(lsharpManagers_);
	}

	void Start()
	{
		StartCoroutine(ShowLogin());
	}

	private IEnumerator ShowLogin()
	{
		SplashController splash = SplashController.Create();
		StatManager.GetInstance().OnNetStat(DotNetType.ShowUnitySplash);
		yield return new WaitForSeconds(SPLASH_TIME);
		Destroy(splash.gameObject);
		HTSceneManager.GetInstance().LoadScene(new TestLoadScene());
	}

	public long GetCurrentTime()
	{
		return currentTime_ + (long)(Time.realtimeSinceStartup - currentTimeSetAt_);
	}

	public void SetCurrentTime(long time)
	{
		currentTime_ = time;
		currentTimeSetAt_ = Time.realtimeSinceStartup;
	}
}
