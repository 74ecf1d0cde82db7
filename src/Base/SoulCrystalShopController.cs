using UnityEngine;

namespace Base
{
    /// <summary>
    /// The soul crystal shops from the main screen: a tab for the soul-stone shop and one for the
    /// artifact shop, each an EStoneController made in the content the first time its tab is chosen
    /// and shown or hidden after that.
    /// </summary>
    public class SoulCrystalShopController
    {
        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private GameObject mContent;
        private EStoneController mEStoneShop;
        private EStoneController mArtifactShop;

        public SoulCrystalShopController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.GetComponent<UIComponent>();
            mContent = mBehavior.GetCtrl("shop_content");
            mBehavior.GetLabel("shop_estone_tab_label").text = LanguageManager.GetInstance().GetText("shop_estone_tab_label");
            mBehavior.GetLabel("shop_artifact_tab_label").text = LanguageManager.GetInstance().GetText("shop_artifact_tab_label");
            UIEventListener.Get(mBehavior.GetCtrl("shop_estone_tab")).onClick = OnEStoneTab;
            UIEventListener.Get(mBehavior.GetCtrl("shop_artifact_tab")).onClick = OnArtifactTab;
            UIEventListener.Get(mBehavior.GetCtrl("shop_close_btn")).onClick = OnClose;
            OnEStoneTab(null);
        }

        private void OnEStoneTab(GameObject go)
        {
            if (mArtifactShop != null)
            {
                mArtifactShop.Hide();
            }
            if (mEStoneShop == null)
            {
                mEStoneShop = EStoneController.Create(mContent);
            }
            else
            {
                mEStoneShop.Show();
            }
        }

        private void OnArtifactTab(GameObject go)
        {
            mEStoneShop.Hide();
            if (mArtifactShop == null)
            {
                mArtifactShop = EStoneController.CreateArtifact(mContent);
            }
            else
            {
                mArtifactShop.Show();
            }
        }

        private void OnClose(GameObject go)
        {
            mRoot.End();
        }
    }
}
