using System.Collections.Generic;
using Data;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The contact column of the private chat: the recent contacts, then the other friends.
    /// Choosing a contact opens its messages on the right; currentGpid is the contact open there.
    /// </summary>
    public class FriendChatFriendObjLeftController
    {
        public string currentGpid = string.Empty;

        private LSharpBehavior mBehavior;
        private FriendChatFriendObjController mParent;
        private UIGrid mContactGrid;
        private GameObject mPreContact;

        public FriendChatFriendObjLeftController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mContactGrid = mBehavior.GetGrid("contact_grid");
            mPreContact = mBehavior.GetCtrl("contact_item");
            mPreContact.SetActive(false);
        }

        public void Init(FriendChatFriendObjController parent)
        {
            mParent = parent;
            InitDynamicPart(TAG.Friend_Contacts);
        }

        /// <summary>
        /// Rebuilds the list of that kind; the current contact is marked selected.
        /// </summary>
        public void InitDynamicPart(TAG tag)
        {
            mContactGrid.gameObject.PurgeChildren(true);
            List<FriendData> contacts = new List<FriendData>(FriendChatDataManager.GetInstance().GetRecentContacts());
            // The friends not chatted with yet follow the recent contacts.
            foreach (FriendInfo friend in FriendManager.GetInstance().GetFriendList())
            {
                if (!contacts.Exists(c => c.gpId == friend.uid.ToString()))
                {
                    contacts.Add(new FriendData(friend));
                }
            }
            foreach (FriendData data in contacts)
            {
                FriendData contact = data;
                GameObject go = NGUITools.AddChild(mContactGrid.gameObject, mPreContact);
                go.SetActive(true);
                go.name = contact.gpId;
                go.GetComponentInChildren<UILabel>(true).text = contact.name;
                go.GetComponentInChildren<KnapsackIconView>(true).Refresh(contact.icon);
                UIToggle toggle = go.GetComponent<UIToggle>();
                if (toggle != null)
                {
                    toggle.value = contact.gpId == currentGpid;
                }
                UIEventListener.Get(go).onClick = (obj) => OnSelect(contact);
            }
            mContactGrid.Reposition();
        }

        private void OnSelect(FriendData data)
        {
            currentGpid = data.gpId;
            mParent.rightPart.RefreshChatInfo(data);
        }
    }
}
