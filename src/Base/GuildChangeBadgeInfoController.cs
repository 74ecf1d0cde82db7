/*
 * Builds a badge picker panel whose icon items are created one event after construction rather
 * than in the constructor. The constructor caches the panel's UIComponent, subscribes to its
 * "NextFrame" event and wires the labels and confirm button through Init. When that event fires,
 * ShowBadge fills the grid with GuildIconItemController items made from the hidden template.
 * Clicks go through OnClickItem to OnIconClick, which moves the check mark using curCheckIconItem
 * as shared state, and confirming ends the root component.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    public class GuildChangeBadgeInfoController
    {
        protected const string GUI_PATH = "GuildChangeBadgePanel";
        protected LSharpBehavior mBehavior;
        protected UIComponent mRoot;
        /// <summary>
        /// Icon id that ShowBadge checks on creation; every item with this id starts checked, and
        /// the last such item becomes curCheckIconItem.
        /// </summary>
        protected int curCheckIconId = 1;

        protected BJLanguageTextPair guildTitleLabel;
        protected BJLanguageTextPair confirmLabel;
        protected GameObject iconPreItem;
        protected UIGrid container;
        /// <summary>
        /// Item currently showing the check mark, or null until one is checked; OnIconClick
        /// unchecks it before replacing it.
        /// </summary>
        protected GuildIconItemController curCheckIconItem;

        protected GameObject mConfirmBtn;

        public GuildChangeBadgeInfoController(LSharpBehavior behavior)
        {
            mBehavior = behavior;

            mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
            // The listener is keyed by this object's instance id, so each panel instance has its
            // own registration; item creation waits for this event.
            mRoot.AddEventListener("NextFrame", NextFrame, mBehavior.gameObject.GetInstanceID().ToString());

            Init();
        }

        public static GuildChangeBadgeInfoController Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            return BaseBehavior.GetControllerObj<GuildChangeBadgeInfoController>(go);
        }

        private void NextFrame(GameObject go)
        {
            ShowBadge();
        }

        private void Init()
        {
            guildTitleLabel = mBehavior.GetTextPair("guild_change_badge");
            confirmLabel = mBehavior.GetTextPair("guild_confirm");
            iconPreItem = mBehavior.GetCtrl("guild_iconitem_go");
            // The template is hidden so it does not show as a badge itself; ShowBadge passes it to
            // GuildIconItemController.Create as the item template.
            iconPreItem.SetActive(false);

            container = mBehavior.GetCtrl("guild_icongrid_grid").GetComponent<UIGrid>();
            mConfirmBtn = mBehavior.GetCtrl("guild_confirm_btn");
            UIEventListener.Get(mConfirmBtn).onClick = OnConfirm;
            guildTitleLabel.Refresh();
            confirmLabel.Refresh();
        }

        private void ShowBadge()
        {
            // Builds 100 entries, each holding the id 810110, so the grid gets 100 items with the
            // same icon id.
            int iconNumber = 100;
            List<int> iconIdList = new List<int>();
            for (int i = 0; i < iconNumber; i++)
            {
                iconIdList.Add(810110);
            }

            for (int i = 0; i < iconIdList.Count; i++)
            {
                int iconId = iconIdList[i];
                GuildIconItemController itemController = GuildIconItemController.Create(container.gameObject,
                    iconPreItem, iconId);
                itemController.SetClickCallBack(OnClickItem);
                // Because every entry has the same id, either all items start checked and
                // curCheckIconItem ends on the last one, or none do; with the default
                // curCheckIconId of 1, none match.
                if (iconId == curCheckIconId)
                {
                    itemController.SetCheck(true);
                    curCheckIconItem = itemController;
                }
                else
                {
                    itemController.SetCheck(false);
                }
            }

            // Lays the grid out once, after all children exist.
            container.Reposition();
        }

        protected void OnClickItem(GameObject obj)
        {
            // Resolves the clicked GameObject back to its controller; a null object or one without
            // a controller is ignored.
            if (obj != null)
            {
                GuildIconItemController itemController = BaseBehavior.GetControllerObj<GuildIconItemController>(obj);
                if (itemController != null)
                {
                    OnIconClick(itemController);
                }
            }
        }

        protected void OnIconClick(GuildIconItemController iconItemContoller)
        {
            // Clears the previous check first so the old and new items do not both show checked;
            // on the first click there may be nothing to clear.
            if (curCheckIconItem != null)
            {
                curCheckIconItem.SetCheck(false);
            }

            curCheckIconItem = iconItemContoller;
            curCheckIconItem.SetCheck(true);
        }


        public void OnConfirm(GameObject go)
        {
            // Ends the root UIComponent, which closes the panel.
            mRoot.End();
        }
    }
}
