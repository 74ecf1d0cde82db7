using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Holds the handlers other modules register for link words in chat text, keyed by the link
    /// word.
    /// </summary>
    public class ChatManager : IBaseManager
    {
        private static ChatManager instance_ = null;

        private Dictionary<string, SystemDelegate.StringDelegate> mLinkWordMap = new Dictionary<string, SystemDelegate.StringDelegate>();

        public static ChatManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new ChatManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            yield return 0;
        }

        public void Clear()
        {
            mLinkWordMap.Clear();
        }

        /// <summary>
        /// A second handler for the same word replaces the first.
        /// </summary>
        public void RegisterLinkWordMapHandler(string linkWord, SystemDelegate.StringDelegate handler)
        {
            mLinkWordMap[linkWord] = handler;
        }

        public void RemoveLinkWordMapHandler(string linkWord)
        {
            mLinkWordMap.Remove(linkWord);
        }
    }
}
