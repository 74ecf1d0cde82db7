using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Base
{
    /// <summary>
    /// Holds the handlers other modules register for link words in chat text, keyed by the link
    /// word, and the chat messages of each channel that the server's answers bring ("chatInfo").
    /// A click on a message runs the handler of its link ("[url=word]...[/url]").
    /// </summary>
    public class ChatManager : IBaseManager
    {
        public const string EVENT_CHAT_UPDATE = "event_chat_update";

        private static ChatManager instance_ = null;
        private static readonly Regex LINK = new Regex(@"\[url=([a-zA-Z0-9]+)\]");

        private Dictionary<string, SystemDelegate.StringDelegate> mLinkWordMap = new Dictionary<string, SystemDelegate.StringDelegate>();
        private Dictionary<ChatType, ChatInfoContainer> mChats = new Dictionary<ChatType, ChatInfoContainer>();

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
            EventNotificationCenter.GetInstance().AddListener<int, JsonValue>(NetEvent.RESPONSE_EVENT, OnResponse);
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<int, JsonValue>(NetEvent.RESPONSE_EVENT, OnResponse);
            mLinkWordMap.Clear();
            mChats.Clear();
        }

        private void OnResponse(int code, JsonValue json)
        {
            JsonValue chatJson = json.Get("chatInfo");
            if (JsonUtility.IsNull(chatJson))
            {
                return;
            }
            ChatInfo chat = new ChatInfo();
            chat.Init(chatJson);
            if (!mChats.ContainsKey(chat.GetChatType()))
            {
                mChats[chat.GetChatType()] = new ChatInfoContainer();
            }
            mChats[chat.GetChatType()].Add(chat);
            EventNotificationCenter.GetInstance().Broadcast(EVENT_CHAT_UPDATE);
        }

        /// <summary>
        /// The channel's newest message; null before any.
        /// </summary>
        public ChatInfo GetLastChat(ChatType channel)
        {
            ChatInfoContainer chats;
            if (!mChats.TryGetValue(channel, out chats) || chats.chatInfoList.Count == 0)
            {
                return null;
            }
            return chats.chatInfoList[chats.chatInfoList.Count - 1];
        }

        /// <summary>
        /// Runs the handler registered for the word of the message's link, with the word; a message
        /// with no link, or a word with no handler, does nothing.
        /// </summary>
        public void OnClickLink(ChatInfo chat)
        {
            Match link = LINK.Match(chat.GetContent());
            SystemDelegate.StringDelegate handler;
            if (link.Success && mLinkWordMap.TryGetValue(link.Groups[1].Value, out handler))
            {
                handler(link.Groups[1].Value);
            }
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
