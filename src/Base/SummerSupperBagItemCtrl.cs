using UnityEngine;

namespace Base
{
    /// <summary>
    /// One gift bag tile of the summer supper bag panel: the bag's name and price, and a buy button
    /// that hands the bag's goods id to the panel, which runs the payment.
    /// </summary>
    public class SummerSupperBagItemCtrl
    {
        private LSharpBehavior mBehavior;
        private UILabel mNameLabel;
        private UILabel mPriceLabel;
        private GameObject mBuyBtn;

        private SupperGoodInfo mData;
        private SystemDelegate.IntDelegate mBuyCallBack;

        public SummerSupperBagItemCtrl(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mNameLabel = mBehavior.GetLabel("itemNameLabel");
            mPriceLabel = mBehavior.GetLabel("itemPriceLabel");
            mBuyBtn = mBehavior.GetCtrl("itemBuyBtn");
            UIEventListener.Get(mBuyBtn).onClick = OnClickBuy;
        }

        public static SummerSupperBagItemCtrl Create(GameObject parent, GameObject preGo, SupperGoodInfo data, SystemDelegate.IntDelegate buyCallBack)
        {
            GameObject tmpGo = NGUITools.AddChild(parent, preGo);
            SummerSupperBagItemCtrl ctrl = BaseBehavior.GetControllerObj<SummerSupperBagItemCtrl>(tmpGo);
            ctrl.Init(data, buyCallBack);
            return ctrl;
        }

        private void Init(SupperGoodInfo data, SystemDelegate.IntDelegate buyCallBack)
        {
            mData = data;
            mBuyCallBack = buyCallBack;
            mNameLabel.text = mData.mGoodInfo.GetName();
            mPriceLabel.text = mData.mGoodInfo.GetPrice().ToString();
            mBehavior.gameObject.SetActive(true);
        }

        private void OnClickBuy(GameObject go)
        {
            if (mBuyCallBack != null)
            {
                mBuyCallBack(mData.mGoodInfo.GetID());
            }
        }
    }
}
