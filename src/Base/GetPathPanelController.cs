using UnityEngine;

namespace Base
{
	/// <summary>
	/// Where to get an item: its icon, name and description, and a button for each way of getting
	/// it that opens that way's pages. The ways of an item are navigation path ids in the item
	/// get path table ({"itemId", "navIds": [...]}).
	/// </summary>
	public class GetPathPanelController
	{
		private const string PATH = "GetPathPanel";
		private const string GET_PATH_CONFIG_PATH = "GameConfigItemGetPath";

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private GameObject mIconParent;
		private UILabel mNameLabel;
		private UILabel mDescLabel;
		private UIGrid mGrid;
		private GameObject mPreWay;
		private GameObject mCloseBtn;

		public GetPathPanelController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
			mIconParent = mBehavior.GetCtrl("item_icon_parent");
			mNameLabel = mBehavior.GetLabel("item_name_label");
			mDescLabel = mBehavior.GetLabel("item_desc_label");
			mGrid = mBehavior.GetGrid("path_grid");
			mPreWay = mBehavior.GetCtrl("path_item");
			mCloseBtn = mBehavior.GetCtrl("CloseBtn");
			UIEventListener.Get(mCloseBtn).onClick = OnClose;
		}

		public static GetPathPanelController Create(int itemId)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(PATH);
			GetPathPanelController ctrl = BaseBehavior.GetControllerObj<GetPathPanelController>(go);
			ctrl.Init(itemId);
			return ctrl;
		}

		private void Init(int itemId)
		{
			KnapsackManager.GetInstance().CreateIconBgView(itemId, mIconParent, true, false);
			mNameLabel.text = KnapsackManager.GetInstance().GetItemName(itemId);
			mDescLabel.text = GlobalConfig.GetKnapsackDesc(itemId);
			mPreWay.SetActive(false);
			JsonValue rows = BJUtility.LoadJsonConfig(GET_PATH_CONFIG_PATH).Get("root");
			for (int i = 0; i < rows.GetLength(); i++)
			{
				if (rows.Get(i).Get("itemId").GetInt() != itemId)
				{
					continue;
				}
				JsonValue navIds = rows.Get(i).Get("navIds");
				for (int j = 0; j < navIds.GetLength(); j++)
				{
					AddWay(navIds.Get(j).GetInt());
				}
			}
			mGrid.repositionNow = true;
		}

		/// <summary>
		/// A way still locked for the player is shown but tells its condition when clicked.
		/// </summary>
		private void AddWay(int navId)
		{
			NavigationStepData step = NavigationDataManager.instance.GetNavPathConfig(navId);
			if (step == null)
			{
				return;
			}
			GameObject go = NGUITools.AddChild(mGrid.gameObject, mPreWay);
			go.SetActive(true);
			go.GetComponentInChildren<UILabel>().text = LanguageManager.GetInstance().GetText("nav_path_name_" + navId);
			UIEventListener.Get(go).onClick = (GameObject btn) =>
			{
				if (!GuideCondition.IsFulfil(step.conditionConfig, true))
				{
					return;
				}
				OnClose(btn);
				NavigationManager.Instance.OpenPage(step.path);
			};
		}

		private void OnClose(GameObject go)
		{
			if (mRoot != null)
			{
				mRoot.End();
				mRoot = null;
			}
		}
	}
}
