using UnityEngine;

namespace Base
{
    /// <summary>
    /// The detail panel of an eidolon's properties; a null config shows the hero's. It lists every
    /// battle property of the unit (the lineup shows only the base ones) under the unit's name.
    /// </summary>
    public class PropDetailPanelController
    {
        private const string GUI_PATH = "PropDetailPanel";

        private LSharpBehavior mBehavior;
        private EidolonConfig mConfig;
        private UILabel mTitleLabel;
        private GameObject mPropParent;
        private GameObject mPropItem;

        public PropDetailPanelController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mTitleLabel = mBehavior.GetLabel("prop_detail_title_label");
            mPropParent = mBehavior.GetCtrl("prop_detail_grid");
            mPropItem = mBehavior.GetCtrl("prop_detail_item");
            UIEventListener.Get(mBehavior.GetCtrl("prop_detail_close_btn")).onClick = OnClose;
        }

        public static PropDetailPanelController Create(EidolonConfig config)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            PropDetailPanelController controller = BaseBehavior.GetControllerObj<PropDetailPanelController>(go);
            controller.mConfig = config;
            controller.Refresh();
            return controller;
        }

        /// <summary>
        /// An eidolon the player doesn't own has no properties to list, only its name.
        /// </summary>
        private void Refresh()
        {
            BattleProp prop = null;
            if (mConfig == null)
            {
                mTitleLabel.text = PlayerInfo.GetInstance().GetName();
                prop = HeroManager.GetInstance().GetHeroInfo().GetBattleProp();
            }
            else
            {
                mTitleLabel.text = mConfig.GetName();
                EidolonInfo info = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(mConfig.GetId());
                if (info != null)
                {
                    prop = info.GetBattleProp();
                }
            }
            BattlePropView view = BattlePropView.Create(mPropParent);
            view.viewType = BattlePropView.ViewType.allProp;
            view.SetRowLimit(0);
            view.Init(prop, mPropItem);
            view.ResetGrid(new Vector2(315, 42));
        }

        private void OnClose(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
