/*
 * Login panel with two SDK buttons: each initializes MobileSDK with its own SdkType, MXWQQ or
 * MXWWX, and then starts the SDK login; what follows the login happens outside this class.
 */
using UnityEngine;

[RequireComponent(typeof(UIComponent))]
public class TencentLoginController : MonoBehaviour 
{
	public GameObject QQLoginBtn;
	public GameObject WXLoginBtn;
	public UIGrid DownGrid;
	public GameObject normalLogo;
	UIComponent mRoot;
	
	public static TencentLoginController Create()
	{
		GameObject dlg = AssetBundleLoad.Instance.CreateGameObject("TencentLoginPanel");
		return dlg.GetComponent<TencentLoginController>();
	}
	
	void Awake()
	{
		mRoot = gameObject.GetComponent<UIComponent>();
		UIManager.GetInstance().AddUnClosePanel(gameObject);
        normalLogo.SetActive(true);

        // Sets repositionNow so the grid lays out its buttons on its next update.
        DownGrid.repositionNow = true;

		UIEventListener.Get(QQLoginBtn).onClick = OnQQLogin;
		UIEventListener.Get(WXLoginBtn).onClick = OnWXLogin;
	}
	
    private void OnWXLogin(GameObject go)
    {
        MobileSDK.InitSDK(SdkType.MXWWX);
        MobileSDK.Login();
    }
    
    private void OnQQLogin(GameObject go)
    {
        MobileSDK.InitSDK(SdkType.MXWQQ);
        MobileSDK.Login();
    }
}
