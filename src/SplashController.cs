/*
 * Loads one of two splash panel prefabs from Resources, using the copy variant when either
 * platform flag is set, and reports a CloseUnitySplash stat to StatManager when the splash object
 * is destroyed.
 */
using UnityEngine;

public class SplashController : MonoBehaviour 
{

	const string GUI_PATH = "Prefab/SplashPanel";
	const string COPY_GUI_PATH = "Prefab/CopySplashPanel";

	public static SplashController Create()
	{
	    GameObject gui;
		if(PlatformMetaData.Instance.isCopyPackage || PlatformMetaData.Instance.isUseMuGuang) {
			gui = GameObject.Instantiate(Resources.Load(COPY_GUI_PATH)) as GameObject;
		}else{
			gui = GameObject.Instantiate(Resources.Load(GUI_PATH)) as GameObject;
		}
		return gui.GetComponent<SplashController>();
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	void OnDestroy()
	{
		StatManager.GetInstance().OnNetStat(DotNetType.CloseUnitySplash);
	}
}
