/*
 * Lets the player pick artifacts for the dismantle/sell tab. Create instantiates the panel, links
 * it to the owning ArtifactRebirthController and sizes an endless list to the owner's candidates.
 * The list calls OnInitItem to fill each row by index, marking rows already in the owner's
 * mSelectEquips. Clicks pass a limit check and then go to the owner. Both the confirm button and
 * the background refresh the owner's view before ending the panel.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The picker of the artifact dismantle/sell tab: lists the tab's candidates, marks those
    /// already picked and toggles a pick on click, at most five (the tab's slots). Closing it shows
    /// the picks in the tab.
    /// </summary>
    public class EquipRecycleSelectView
    {
        private const string PANEL_NAME = "EquipRecycleSelectView";
        private const int MAX_SELECT = 5;

        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private UIEndlessList mList;
        private GameObject mItemPre;
        private GameObject mConfirmBtn;
        private GameObject mCloseBg;
        /// <summary>
        /// The owner holds both the candidates and the picks; this view reads them and forwards
        /// clicks, with no list of its own.
        /// </summary>
        private ArtifactRebirthController mOwner;

        public EquipRecycleSelectView(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
            mList = mBehavior.GetCtrl("select_endless_list").GetComponent<UIEndlessList>();
            mItemPre = mBehavior.GetCtrl("select_item");
            mConfirmBtn = mBehavior.GetCtrl("confirm_btn");
            mCloseBg = mBehavior.GetCtrl("close_bg");
            UIEventListener.Get(mConfirmBtn).onClick = OnClose;
            UIEventListener.Get(mCloseBg).onClick = OnClose;
        }

        public static EquipRecycleSelectView Create(ArtifactRebirthController owner)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            EquipRecycleSelectView view = BaseBehavior.GetControllerObj<EquipRecycleSelectView>(go);
            view.mOwner = owner;
            // OnInitItem reads mOwner, so the owner is stored before the list is initialised.
            view.mList.Init(view.OnInitItem, owner.mAllCanRebirthInfos.Count, view.mItemPre);
            return view;
        }

        private void OnInitItem(GameObject itemObj, int realIndex)
        {
            // realIndex indexes the owner's candidate list, so rows map one to one onto
            // mAllCanRebirthInfos.
            ArtifactInfo info = mOwner.mAllCanRebirthInfos[realIndex];
            EquipRecycleSelectItemController ctrl = BaseBehavior.GetControllerObj<EquipRecycleSelectItemController>(itemObj);
            ctrl.Init(info, mOwner.mSelectEquips.Contains(info), OnClickItem);
        }

        private void OnClickItem(GameObject go)
        {
            EquipRecycleSelectItemController ctrl = BaseBehavior.GetControllerObj<EquipRecycleSelectItemController>(go);
            // Only new picks are limited. With five picked, clicking an unpicked row shows a tip,
            // while clicking a picked row still reaches the owner and unpicks it.
            if (!ctrl.isSelect && mOwner.mSelectEquips.Count >= MAX_SELECT)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("artifact_select_max_tip"), true);
                return;
            }
            // The tab keeps the picks; it toggles this one.
            mOwner.OnClickItem(go);
        }

        private void OnClose(GameObject go)
        {
            // The owner refreshes first, so the tab shows the picks before this panel ends.
            mOwner.RefreshView();
            mRoot.End();
        }
    }
}
