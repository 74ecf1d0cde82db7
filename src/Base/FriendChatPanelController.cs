using UnityEngine;

namespace Base
{
    /// <summary>
    /// The chat panel: a private chat page and a settings page, each built the first time its tab
    /// is chosen.
    /// </summary>
    public class FriendChatPanelController
    {
        private const string GUI_PATH = "FriendChatPanel";
        private const string FRIEND_PAGE_NAME = "friendChatPanel_friend";

        public UIPanel uiPanel;

        private LSharpBehavior mBehavior;
        private GameObject mContentPos;
        private FriendChatFriendObjController mFriendPage;
        private FriendChatOptionObjController mOptionPage;

        public FriendChatPanelController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            uiPanel = mBehavior.GetComponent<UIPanel>();
            mContentPos = mBehavior.GetCtrl("content_pos");
            UIEventListener.Get(mBehavior.GetCtrl("friend_tab_btn")).onClick = OnFriendTab;
            UIEventListener.Get(mBehavior.GetCtrl("option_tab_btn")).onClick = OnOptionTab;
            UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
            // The friend page first, also where a navigation path opens the panel (back from a
            // friend battle).
            OnFriendTab(null);
        }

        public static FriendChatPanelController Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            return BaseBehavior.GetControllerObj<FriendChatPanelController>(go);
        }

        private void OnFriendTab(GameObject go)
        {
            if (mFriendPage == null)
            {
                mFriendPage = FriendChatFriendObjController.Create(mContentPos);
            }
            // Shown first: the rows and the refresh need the page active.
            ShowPage(true);
            mFriendPage.leftPart.InitDynamicPart(TAG.Friend_Contacts);
            mFriendPage.RefreshFriendData(0f);
        }

        private void OnOptionTab(GameObject go)
        {
            if (mOptionPage == null)
            {
                mOptionPage = FriendChatOptionObjController.Create(mContentPos, this);
            }
            ShowPage(false);
        }

        /// <summary>
        /// Shows the private chat page (the page views keep their view names), or the settings
        /// page.
        /// </summary>
        private void ShowPage(bool isFriendPage)
        {
            foreach (Transform child in mContentPos.transform)
            {
                child.gameObject.SetActive((child.name == FRIEND_PAGE_NAME) == isFriendPage);
            }
        }

        private void OnClose(GameObject go)
        {
            Object.Destroy(mBehavior.gameObject);
        }
    }
}
