/*
 * Base for store content panels, holding the store type and scroll view. SetHide resets scroll
 * position and clip offset before deactivating, so the panel reopens unscrolled. OnClose
 * deactivates and destroys the object.
 */
using UnityEngine;
using ProtoBuf;
using Newtonsoft.Json;

namespace Base {
	public class GStoreBaseContentController : MonoBehaviour {
		private const string GUI_PATH = "";
		protected GStoreType mStoreType;
		public UIPanel storeSvPanel;
		public UIScrollView storeSv;

		public GameObject GetGameObject() {
			return this.gameObject;
		}

		//隐藏内部界面
		public virtual void SetHide() {
			storeSv.DisableSpring();
			storeSvPanel.transform.localPosition = Vector3.zero;
			storeSvPanel.clipOffset = Vector2.zero;
			this.gameObject.SetActive(false);
		}

		public virtual void OnClose() {
			if (this.gameObject != null) {
				this.gameObject.SetActive(false);
				GameObject.Destroy(this.gameObject);
			}
		}
	}
}
