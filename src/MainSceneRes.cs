/*
 * Keeps one persistent holder for the main scene's landscape objects. CreateInstance instantiates
 * the "DragonMainScene" asset and builds its mesh through UnitNodePos. It then returns _instance,
 * which the new object's Awake has already set during instantiation. The container stays hidden
 * until a "start_new_scene2" event, which shows it only in MainScene or VisitScene.
 * DestroyInstance removes that listener and destroys the object.
 */
using UnityEngine;

public class MainSceneRes : MonoBehaviour {
	private static MainSceneRes _instance = null;
	public GameObject container;
	public GameObject mainLands;
	public GameObject floor;
	public static MainSceneRes CreateInstance() {		
		float t1 = Time.realtimeSinceStartup;
		GameObject go = AssetBundleLoad.Instance.CreateGameObject("DragonMainScene");
		UnitNodePos unit = go.GetComponent<UnitNodePos>();
		unit.BuildBytesToMesh();
		return _instance; 
	}

	void Awake(){
		_instance = this;
		// Survives scene loads, so the container's visibility is switched per scene instead of the
		// object being rebuilt.
		DontDestroyOnLoad(this.gameObject);
		container.SetActive(false);
		EventNotificationCenter.GetInstance().AddListener("start_new_scene2", StartNewScene);
	}

	public static MainSceneRes GetInstance() {
		return _instance;
	}
	
	public static void DestroyInstance() {
		if (_instance) {
			_instance.DestroyRes();
		}
		_instance = null;
	}
	
	private void DestroyRes() {
		container.SetActive(false);
		EventNotificationCenter.GetInstance().RemoveListener("start_new_scene2", StartNewScene);
		GameObject.Destroy(this.gameObject);
	}
	
	private void StartNewScene() {
		if(HTSceneManager.GetInstance().IsScene("MainScene") || HTSceneManager.GetInstance().IsScene("VisitScene")) {
			container.SetActive(true);
		} else {
			container.SetActive(false);
		}
	}
}
