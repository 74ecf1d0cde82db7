using UnityEngine;

namespace Base
{
	/// <summary>
	/// A small panel over the parent showing one item: icon, name, count and description; a click
	/// on its blank area closes it.
	/// </summary>
	public class ItemDetailInfoPanelController
	{
		private const string PATH = "ItemDetailInfoPanel";

		private LSharpBehavior mBehavior;
		private GameObject mIconParent;
		private UILabel mNameLabel;
		private UILabel mNumLabel;
		private UILabel mDescLabel;
		private GameObject mCloseZone;

		public ItemDetailInfoPanelController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mIconParent = mBehavior.GetCtrl("item_icon_parent");
			mNameLabel = mBehavior.GetLabel("item_name_label");
			mNumLabel = mBehavior.GetLabel("item_num_label");
			mDescLabel = mBehavior.GetLabel("item_desc_label");
			mCloseZone = mBehavior.GetCtrl("close_zone");
			UIEventListener.Get(mCloseZone).onClick = OnClose;
		}

		public static ItemDetailInfoPanelController Create(KnapsackItem item, GameObject parent)
		{
			GameObject prefab = AssetBundleLoad.Instance.LoadObject<GameObject>(PATH, ".prefab");
			GameObject go = NGUITools.AddChild(parent, prefab);
			ItemDetailInfoPanelController ctrl = BaseBehavior.GetControllerObj<ItemDetailInfoPanelController>(go);
			ctrl.Init(item);
			return ctrl;
		}

		private void Init(KnapsackItem item)
		{
			int type = item.GetItemType();
			KnapsackManager.GetInstance().CreateIconBgView(type, mIconParent, true, false);
			mNameLabel.text = KnapsackManager.GetInstance().GetItemName(type);
			// A reward icon's item (Trials) has no count: none is shown.
			mNumLabel.text = item.GetNum() > 0 ? item.GetNum().ToString() : string.Empty;
			mDescLabel.text = GlobalConfig.GetKnapsackDesc(type);
		}

		private void OnClose(GameObject go)
		{
			Object.Destroy(mBehavior.gameObject);
		}
	}
}
