using UnityEngine;

namespace Base
{
	/// <summary>
	/// A function button of the main screen, made from its navigation row under a parent and named
	/// after the nav id. A click runs the click delegate when one is set, else opens the row's path
	/// once its unlock condition holds. It hides on "close_button" and shows on "open_button" for
	/// its id (closed from the start when NotifyContext holds it closed), and its red dot follows
	/// "notif_ui".
	/// </summary>
	public class OpButton
	{
		private const string OP_BUTTON_NAME = "OpButton";
		private GameObject mObj;
		private NavigationStepData mNav;
		private int mNavId;
		private GameObject mNotify;
		private SystemDelegate.VoidDelegate mClickDel;

		public static OpButton Create(int navId, GameObject parent)
		{
			NavigationStepData nav = NavigationDataManager.instance.GetNavPathConfig(navId);
			return new OpButton(navId, nav, parent);
		}

		public static OpButton Create(NavigationStepData nav, GameObject parent)
		{
			return new OpButton(nav.id, nav, parent);
		}

		private OpButton(int navId, NavigationStepData nav, GameObject parent)
		{
			mNavId = navId;
			mNav = nav;
			GameObject source = AssetBundleLoad.Instance.LoadObject<GameObject>(OP_BUTTON_NAME, ".prefab");
			if (source != null)
			{
				mObj = NGUITools.AddChild(parent, source);
			}
			else
			{
				mObj = new GameObject();
				NGUIUtility.SetParentToIdentity(mObj, parent);
			}
			mObj.name = navId.ToString();
			UISprite icon = FindComponent<UISprite>("op_icon_sprite");
			if (icon != null)
			{
				icon.spriteName = "op_" + navId;
			}
			UILabel label = FindComponent<UILabel>("op_name_label");
			if (label != null)
			{
				label.text = LanguageManager.GetInstance().GetText("nav_name_" + navId);
			}
			mNotify = FindObjBJUtility.FindChild(mObj, "op_notify");
			if (mNotify != null)
			{
				mNotify.SetActive(NotifyContext.GetInstance().GetNotifyIsOpen(navId));
			}
			mObj.SetActive(!NotifyContext.GetInstance().GetButtonIsClosed(navId));
			UIEventListener.Get(mObj).onClick = OnClick;
			EventNotificationCenter.GetInstance().AddListener<int>("close_button", OnCloseButton);
			EventNotificationCenter.GetInstance().AddListener<int>("open_button", OnOpenButton);
			EventNotificationCenter.GetInstance().AddListener<int, bool>("notif_ui", OnNotify);
		}

		private T FindComponent<T>(string name) where T : Component
		{
			GameObject go = FindObjBJUtility.FindChild(mObj, name);
			return go != null ? go.GetComponent<T>() : null;
		}

		public GameObject GetObj()
		{
			return mObj;
		}

		public void SetClickDelegate(SystemDelegate.VoidDelegate clickDel)
		{
			mClickDel = clickDel;
		}

		private void OnClick(GameObject go)
		{
			if (mClickDel != null)
			{
				mClickDel();
				return;
			}
			if (mNav == null || !GuideCondition.IsFulfil(mNav.conditionConfig, true))
			{
				return;
			}
			NavigationManager.Instance.OpenPage(mNav.path);
		}

		/// <summary>
		/// Listeners outlive a destroyed button only until its next event.
		/// </summary>
		private bool IsGone()
		{
			if (mObj != null)
			{
				return false;
			}
			EventNotificationCenter.GetInstance().RemoveListener<int>("close_button", OnCloseButton);
			EventNotificationCenter.GetInstance().RemoveListener<int>("open_button", OnOpenButton);
			EventNotificationCenter.GetInstance().RemoveListener<int, bool>("notif_ui", OnNotify);
			return true;
		}

		private void OnCloseButton(int navId)
		{
			if (!IsGone() && navId == mNavId)
			{
				mObj.SetActive(false);
			}
		}

		private void OnOpenButton(int navId)
		{
			if (!IsGone() && navId == mNavId)
			{
				mObj.SetActive(true);
			}
		}

		private void OnNotify(int navId, bool isOpen)
		{
			if (!IsGone() && navId == mNavId && mNotify != null)
			{
				mNotify.SetActive(isOpen);
			}
		}
	}
}
