/*
 * Runs a sell confirmation popup. Create instantiates the prefab under the shared panel parent,
 * gets its controller, shows the price and keeps an optional callback. The cancel button and the
 * backdrop container both end the popup without calling back. Only the confirm button invokes the
 * callback, after ending the root component.
 */
using UnityEngine;
namespace Base
{
    public class SellPanelController
    {
        public UILabel priceLabel;
        public GameObject canelBtn;
        public GameObject sureBtn;
        public GameObject closeContain;
        private LSharpBehavior mBehavior;
        private UIComponent mRoot;

        protected SystemDelegate.VoidDelegate mCallBack;
        #region Init
        public SellPanelController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            InitStart();
        }

        public void InitStart()
        {
            mRoot = mBehavior.GetComponent<UIComponent>();
            priceLabel = mBehavior.GetLabel("SellPanel_price_label");
            canelBtn = mBehavior.GetCtrl("SellPanel_CanelSell_Btn");
            sureBtn = mBehavior.GetCtrl("SellPanel_Sure_Btn");
            closeContain = mBehavior.GetCtrl("SellPanel_CloseContain_Obj");

            UIEventListener.Get(canelBtn).onClick = OnClose;
            UIEventListener.Get(closeContain).onClick = OnClose;
            UIEventListener.Get(sureBtn).onClick = OnSure;
        }

        /// <summary>
        /// This overload passes no callback, so confirming only ends the popup.
        /// </summary>
        public static SellPanelController Create(int price)
        {
            return Create(price, null);
        }
        public static SellPanelController Create(int price, SystemDelegate.VoidDelegate callback)
        {
            GameObject newObject = AssetBundleLoad.Instance.CreateGameObject("PreUISellPanel");
            NGUIUtility.SetParent(newObject, FindObjBJUtility.panelParent.gameObject);
            var controller = newObject.GetControllerObj<SellPanelController>();
            controller.Init(price, callback);
            return controller;
        }

        private void Init(int price, SystemDelegate.VoidDelegate callback)
        {
            mCallBack = callback;
            // N0 adds group separators and drops decimals under the current culture; for example,
            // 1234567 becomes "1,234,567" with an English culture.
            priceLabel.text = string.Format("{0:N0}", price);
        }
        #endregion
        public void OnClose(GameObject go)
        {
            mRoot.End();
        }

        public void OnSure(GameObject go)
        {
            // End runs before the callback, and the callback is skipped when Create was given
            // none.
            mRoot.End();
            if (mCallBack != null)
            {
                mCallBack();
            }
        }
    }
}
