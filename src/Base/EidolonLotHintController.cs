/*
 * Shows a top-layer hint with the name of the eidolon a summon produced, and destroys itself when
 * its close button is clicked. Create instantiates the panel, takes its controller and calls Init
 * with the server JSON. Init reads "eidolonId", looks up that eidolon's config and writes the
 * config's name into the label.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The hint after summoning: the name of the eidolon got (json "eidolonId"), closed by its button.
	/// </summary>
	public class EidolonLotHintController
	{
		private const string EIDOLON_LOT_HINT_NAME = "EidolonLotHintPanel";
		protected LSharpBehavior mBehavior;
		private UILabel mNameLabel;

		public EidolonLotHintController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mNameLabel = mBehavior.GetLabel("eidolon_lot_name_label");
			UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
		}

		public static GameObject Create(JsonValue json)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(EIDOLON_LOT_HINT_NAME);
			EidolonLotHintController controller = go.GetControllerObj<EidolonLotHintController>();
			controller.Init(json);
			return go;
		}

		public void Init(JsonValue json)
		{
			UIManager.GetInstance().CreateTopLayer(mBehavior.transform);
			// An id with no config leaves the label empty instead of throwing.
			EidolonConfig config = EidolonManager.GetInstance().GetEidolonConfig(json.Get("eidolonId").GetInt());
			mNameLabel.text = config != null ? config.GetName() : string.Empty;
		}

		private void OnClose(GameObject go)
		{
			Object.Destroy(mBehavior.gameObject);
		}
	}
}
