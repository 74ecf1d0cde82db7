/*
 * Builds the private chat page from its asset, wires its two halves together and drives later
 * refreshes of the friend data. Create loads the page, parents it and calls Init, which finds the
 * left and right controllers. The right half receives its behavior and this page before the left
 * half is initialised. RefreshFriendData waits, asks the server for the friend list and redraws
 * both halves when the answer comes; the one-shot handler it sets on the shared FriendManager is
 * cleared when it runs.
 */
using System.Collections;
using Data;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The private chat page: the contact column (leftPart) and the chosen contact's messages
    /// (rightPart).
    /// </summary>
    public class FriendChatFriendObjController
    {
        private const string OBJ_NAME = "friendChatPanel_friend";

        public FriendChatFriendObjLeftController leftPart;
        public FriendChatFriendObjRightController rightPart;

        private LSharpBehavior mBehavior;

        public FriendChatFriendObjController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        public static FriendChatFriendObjController Create(GameObject parent)
        {
            GameObject obj = AssetBundleLoad.Instance.CreateGameObject(OBJ_NAME);
            NGUIUtility.SetParent(obj, parent);
            FriendChatFriendObjController result = BaseBehavior.GetControllerObj<FriendChatFriendObjController>(obj);
            result.Init();
            return result;
        }

        private void Init()
        {
            GameObject leftObj = mBehavior.GetCtrl("left_part");
            leftPart = BaseBehavior.GetControllerObj<FriendChatFriendObjLeftController>(leftObj);
            GameObject rightObj = mBehavior.GetCtrl("right_part");
            rightPart = BaseBehavior.GetControllerObj<FriendChatFriendObjRightController>(rightObj);
            rightPart.BaseInit(rightObj.GetComponent<LSharpBehavior>(), this);
            leftPart.Init(this);
        }

        public bool IsFriend(string gpId)
        {
            int uid;
            // gpId is a string, but FriendManager checks friends by int. For example, "123" checks
            // uid 123, while "abc" or an empty id returns false without any lookup.
            return int.TryParse(gpId, out uid) && FriendManager.GetInstance().IsFrienByGpid(uid);
        }

        /// <summary>
        /// The contact is no longer a friend: the contact column is drawn again.
        /// </summary>
        public void RemoveFriend(FriendData data)
        {
            // Rebuilds the whole contact column instead of removing a single row.
            leftPart.InitDynamicPart(TAG.Friend_Contacts);
        }

        /// <summary>
        /// After delay seconds, fetches the friend list again and relabels the page by it.
        /// </summary>
        public void RefreshFriendData(float delay)
        {
            mBehavior.StartCoroutine(RefreshLater(delay));
        }

        private IEnumerator RefreshLater(float delay)
        {
            yield return new WaitForSeconds(delay);
            // The handler is set on the shared manager just before the request, so the answer
            // reaches OnGetFriendList. It replaces any handler that was set before.
            FriendManager.GetInstance().onNotifyGetFriendList = OnGetFriendList;
            FriendManager.GetInstance().SendGetFriendRequest();
        }

        private void OnGetFriendList()
        {
            // Cleared first, so friend list answers requested elsewhere later do not redraw this
            // page.
            FriendManager.GetInstance().onNotifyGetFriendList = null;
            rightPart.RefreshChatInfo();
            leftPart.InitDynamicPart(TAG.Friend_Contacts);
        }

        public void OnDestroy()
        {
            // Only the right half gets a teardown call here.
            rightPart.OnDestroy();
        }
    }
}
