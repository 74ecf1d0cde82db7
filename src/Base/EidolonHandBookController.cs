/*
 * Builds the eidolon catalogue. The constructor finds the grids, hides the two templates, and
 * listens for the refresh event. Create stores the id of the eidolon to replace. Start then adds
 * one nature tab per NatureType value and lists the eidolons of the chosen nature. A nature tab
 * calls SetEidolonNatureList, which stores the nature and rebuilds the list. Choosing an eidolon
 * for the lineup ends the panel and broadcasts the eidolon's id. OnDestroy must run to remove the
 * event listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The eidolon catalogue: a tab per nature and the eidolons of the chosen nature, filled when the
    /// view starts. Opened from the main screen, or from the lineup with the id of the eidolon to
    /// replace (0: a free slot). A summon refills the list.
    /// </summary>
    public class EidolonHandBookController
    {
        private const string GUI_PATH = "EidolonHandBookPanel";

        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private UIGrid mItemGrid;
        private GameObject mPreItem;
        private GameObject mNatureParent;
        private GameObject mPreNature;
        /// <summary>
        /// Create sets this right after the constructor, so it is in place before Start builds the
        /// rows that receive it.
        /// </summary>
        private int mChangeId;
        /// <summary>
        /// Starts at nature_none, the tab that InitNatures selects, so the first list and the
        /// selected tab agree.
        /// </summary>
        private int mNature = (int)NatureType.nature_none;

        public EidolonHandBookController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.GetComponent<UIComponent>();
            mItemGrid = mBehavior.GetGrid("eidolon_book_item_grid");
            mPreItem = mBehavior.GetCtrl("eidolon_book_item");
            mNatureParent = mBehavior.GetCtrl("eidolon_book_nature_grid");
            mPreNature = mBehavior.GetCtrl("eidolon_book_nature_item");
            mPreItem.SetActive(false);
            mPreNature.SetActive(false);
            UIEventListener.Get(mBehavior.GetCtrl("eidolon_book_close_btn")).onClick = OnClose;
            EventNotificationCenter.GetInstance().AddListener("back_refresh_eidolonhandbook_panel_list", RefreshList);
        }

        public void Start()
        {
            InitNatures();
            RefreshList();
        }

        public void OnDestroy()
        {
            EventNotificationCenter.GetInstance().RemoveListener("back_refresh_eidolonhandbook_panel_list", RefreshList);
        }

        public static EidolonHandBookController Create(int changeId)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            EidolonHandBookController controller = BaseBehavior.GetControllerObj<EidolonHandBookController>(go);
            controller.mChangeId = changeId;
            return controller;
        }

        private void InitNatures()
        {
            // Enum.GetValues returns the values sorted by value, so the tabs follow NatureType's
            // numbers, with nature_none included.
            foreach (NatureType nature in Enum.GetValues(typeof(NatureType)))
            {
                GameObject go = NGUITools.AddChild(mNatureParent, mPreNature);
                go.SetActive(true);
                EidolonNatureItemController item = BaseBehavior.GetControllerObj<EidolonNatureItemController>(go);
                item.Init(nature, this);
                if (nature == NatureType.nature_none)
                {
                    // Only the nature_none tab is selected at start.
                    item.SetToggle();
                }
            }
            mNatureParent.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// Lists the eidolons of one nature (nature_none: all of them).
        /// </summary>
        public void SetEidolonNatureList(int nature)
        {
            mNature = nature;
            RefreshList();
        }

        private void RefreshList()
        {
            if (mBehavior == null)
            {
                return;
            }
            // The old rows are destroyed before the new list is built, so changing nature replaces
            // the rows rather than adding to them.
            mItemGrid.gameObject.PurgeChildren(true);
            foreach (EidolonConfig config in EidolonManager.GetInstance().GetEidolonArray(0, mNature))
            {
                // Each row gets this controller, the eidolon's nature cast to NatureType, and the
                // replace id from Create.
                EidolonHandBookItemController.Create(mPreItem, mItemGrid.gameObject, config, this, (NatureType)config.GetNature(), mChangeId);
            }
            // Laid out once, after every row has been added.
            mItemGrid.Reposition();
        }

        /// <summary>
        /// Back to the lineup, showing the chosen eidolon.
        /// </summary>
        public void OnClickGLineUp(EidolonConfig config)
        {
            // The panel ends before the broadcast. Listeners of "refreshLineup" receive the chosen
            // eidolon's config id.
            mRoot.End();
            EventNotificationCenter.GetInstance().Broadcast<int>("refreshLineup", config.GetId());
        }

        private void OnClose(GameObject go)
        {
            mRoot.End();
        }
    }
}
