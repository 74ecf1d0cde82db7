/*
 * Shows a two-button pay chooser built from a loaded prefab. Create stores a callback, and Start
 * wires the buttons. Either pay button records a payType on the session, runs the callback and
 * closes the view, while the close button only closes it.
 */
using UnityEngine;

public class AliOrWXPayCtrl : MonoBehaviour
{
	public UIComponent mRoot;

	public GameObject AliBtn;

	public GameObject WXBtn;

	public GameObject closeBtn;

	private SystemDelegate.VoidDelegate del;

	public static AliOrWXPayCtrl Create(SystemDelegate.VoidDelegate del)
	{
		GameObject gameObject = AssetBundleLoad.Instance.CreateGameObject("ChooseAliOrWxPay");
		AliOrWXPayCtrl component = gameObject.GetComponent<AliOrWXPayCtrl>();
		component.del = del;
		return component;
	}

	public void Start()
	{
		UIEventListener.Get(this.closeBtn).onClick = new UIEventListener.VoidDelegate(this.OnClose);
		UIEventListener.Get(this.AliBtn).onClick = new UIEventListener.VoidDelegate(this.OnAli);
		UIEventListener.Get(this.WXBtn).onClick = new UIEventListener.VoidDelegate(this.OnWX);
	}

	private void OnClose(GameObject go)
	{
		this.mRoot.End();
	}

	private void OnWX(GameObject go)
	{
		// payType is set before the callback runs so the callback can read the choice; the WX
		// button gives 1 and the Ali button gives 2.
		SessionManager.GetInstance().payType = 1;
		if (this.del != null)
		{
			this.del();
		}
		this.mRoot.End();
	}

	private void OnAli(GameObject go)
	{
		SessionManager.GetInstance().payType = 2;
		if (this.del != null)
		{
			this.del();
		}
		this.mRoot.End();
	}
}
