using UnityEngine;

namespace Base
{
    /// <summary>
    /// The small chat bar laid on a screen: it shows its channel (the world one until set) and the
    /// channel's newest message, and a tap opens the chat on that channel; a tap on the message
    /// follows its link. A locked channel hides the button that switches channels.
    /// </summary>
    public class MiniChatController
    {
        private LSharpBehavior mBehavior;
        private ChatType mChannel = ChatType.World;

        public MiniChatController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            UIEventListener.Get(mBehavior.GetCtrl("chat_btn")).onClick = OnOpenChat;
            UIEventListener.Get(mBehavior.GetCtrl("channel_btn")).onClick = OnSwitchChannel;
            UIEventListener.Get(mBehavior.GetCtrl("msg_lab")).onClick = OnClickMessage;
            EventNotificationCenter.GetInstance().AddListener(ChatManager.EVENT_CHAT_UPDATE, RefreshChannel);
            RefreshChannel();
        }

        public void OnDestroy()
        {
            EventNotificationCenter.GetInstance().RemoveListener(ChatManager.EVENT_CHAT_UPDATE, RefreshChannel);
        }

        public void SetChannel(ChatType channel, bool isLock)
        {
            mChannel = channel;
            mBehavior.GetCtrl("channel_btn").SetActive(!isLock);
            RefreshChannel();
        }

        private void RefreshChannel()
        {
            // A bar gone without its OnDestroy stops listening at the next message.
            if (mBehavior == null)
            {
                OnDestroy();
                return;
            }
            mBehavior.GetLabel("channel_lab").text = LanguageManager.GetInstance().GetText("chat_channel_" + (int)mChannel);
            ChatInfo chat = ChatManager.GetInstance().GetLastChat(mChannel);
            mBehavior.GetLabel("msg_lab").text = chat == null ? string.Empty : chat.GetFromName() + ": " + chat.GetContent();
        }

        private void OnClickMessage(GameObject go)
        {
            ChatInfo chat = ChatManager.GetInstance().GetLastChat(mChannel);
            if (chat != null)
            {
                ChatManager.GetInstance().OnClickLink(chat);
            }
        }

        /// <summary>
        /// Goes between the world and the guild channel.
        /// </summary>
        private void OnSwitchChannel(GameObject go)
        {
            mChannel = mChannel == ChatType.World ? ChatType.Society : ChatType.World;
            RefreshChannel();
        }

        private void OnOpenChat(GameObject go)
        {
            ChatMain.Create();
            EventNotificationCenter.GetInstance().Broadcast<ChatType>(SceneEvent.SHOW_CHAT_PANEL, mChannel);
        }
    }
}
