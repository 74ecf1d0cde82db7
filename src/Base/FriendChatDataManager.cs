using System.Collections.Generic;
using Data;

namespace Base
{
    /// <summary>
    /// Private chat state: the recent contacts (newest first), each contact's messages
    /// ({"isSend", "time", "txt"}, oldest first) and the two level limits the player set: to send
    /// a message (msgLimitLevel) and to send a friend request (requestLimitLevel).
    /// </summary>
    public class FriendChatDataManager
    {
        private static FriendChatDataManager instance_;

        public int msgLimitLevel;
        public int requestLimitLevel;

        private List<FriendData> mRecentContacts = new List<FriendData>();
        private Dictionary<string, List<JsonValue>> mDialogs = new Dictionary<string, List<JsonValue>>();

        public static FriendChatDataManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new FriendChatDataManager();
            }
            return instance_;
        }

        public List<FriendData> GetRecentContacts()
        {
            return mRecentContacts;
        }

        /// <summary>
        /// The contact's messages; null when there are none.
        /// </summary>
        public List<JsonValue> GetDialog(string gpId)
        {
            List<JsonValue> dialog;
            mDialogs.TryGetValue(gpId, out dialog);
            return dialog;
        }

        /// <summary>
        /// Stores a message sent to or received from the contact and moves the contact to the top
        /// of the recent contacts; isNewContact tells whether the contact was not there yet.
        /// </summary>
        public void SendOrReceiveMessage(string gpId, JsonValue msg, FriendData data, out bool isNewContact)
        {
            List<JsonValue> dialog = GetDialog(gpId);
            if (dialog == null)
            {
                dialog = new List<JsonValue>();
                mDialogs[gpId] = dialog;
            }
            dialog.Add(msg);
            FriendData contact = mRecentContacts.Find(c => c.gpId == gpId);
            isNewContact = contact == null;
            if (contact != null)
            {
                mRecentContacts.Remove(contact);
            }
            mRecentContacts.Insert(0, contact ?? data);
        }

        /// <summary>
        /// Drops the contact and its messages.
        /// </summary>
        public void RemoveARecentContact(string gpId)
        {
            mRecentContacts.RemoveAll(c => c.gpId == gpId);
            mDialogs.Remove(gpId);
        }
    }
}
