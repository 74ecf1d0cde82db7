/*
 * Shows a store chooser. Create instantiates the "ChoosePayForm" object, takes its controller and
 * sets the localized title. Each store button then stores its store type through
 * BjShopMoreController.SetShopType, creates the "BjShopMorePanel" object and ends this form.
 */
using UnityEngine;
using Base;
using GCData;

namespace Base {
	public class ChoosePayFormCtrl {
		public LSharpBehavior mBehavior;

		//标题
		private UILabel title ;
		private GameObject p_u_Btn ;
		private GameObject p_c_Btn;
		private GameObject p_b_Btn;
		private GameObject p_x_Btn;
		private GameObject CloseBtn;
		private UIGrid grid;
		private UIComponent root;

		public ChoosePayFormCtrl(LSharpBehavior behavior) {
			mBehavior = behavior;
			root = mBehavior.GetComponent<UIComponent> ();
			title = mBehavior.GetLabel ("info_title_label");
			p_u_Btn = mBehavior.GetCtrl ("p_u_Btn");
			p_c_Btn = mBehavior.GetCtrl ("p_c_Btn");
			p_b_Btn = mBehavior.GetCtrl ("p_b_Btn");
			p_x_Btn = mBehavior.GetCtrl ("p_x_Btn");
			CloseBtn = mBehavior.GetCtrl ("CloseBtn");
			grid = mBehavior.GetGrid ("Grid");
			UIEventListener.Get (p_u_Btn).onClick = OnPU;
			UIEventListener.Get (p_c_Btn).onClick = OnPC;
			UIEventListener.Get (p_b_Btn).onClick = OnPB;
			UIEventListener.Get (p_x_Btn).onClick = OnPX;
			UIEventListener.Get (CloseBtn).onClick = OnClose;
		}

		/// <summary>
		/// Init is called here, after the controller is fetched from the new object, because the
		/// constructor only looks up widgets and wires buttons.
		/// </summary>
		public static ChoosePayFormCtrl Create() {
			GameObject formGO = AssetBundleLoad.Instance.CreateGameObject("ChoosePayForm");
			ChoosePayFormCtrl ctrl = BaseBehavior.GetControllerObj<ChoosePayFormCtrl>(formGO);
			ctrl.Init();
			return ctrl;
		}

		void Init() {
			title.text = LanguageManager.GetInstance().GetText("choose_shop_type");
		}

		void OnPC(GameObject go) {
			// The static shop type is stored before the panel object is created and before this
			// form is ended.
			BjShopMoreController.SetShopType (DiSanFangShop.Di_san_fang.p_c);
			GameObject moreShopPanel = AssetBundleLoad.Instance.CreateGameObject("BjShopMorePanel");
			root.End ();
		}

		void OnPU(GameObject go) {
			BjShopMoreController.SetShopType (DiSanFangShop.Di_san_fang.p_u);
			GameObject moreShopPanel = AssetBundleLoad.Instance.CreateGameObject("BjShopMorePanel");
			root.End ();
		}

		void OnPB(GameObject go) {
			BjShopMoreController.SetShopType (DiSanFangShop.Di_san_fang.p_b);
			GameObject moreShopPanel = AssetBundleLoad.Instance.CreateGameObject("BjShopMorePanel");
			root.End ();
		}

		void OnPX(GameObject go) {
		}

		void OnClose(GameObject go) {
			// Ends the form without setting a shop type or opening a panel.
			root.End ();
		}
	}
}
