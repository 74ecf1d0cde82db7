using UnityEngine;

namespace Base
{
    /// <summary>
    /// The small chat bar laid on a screen: it shows its channel (the world one until set), and a
    /// tap opens the chat on that channel. A locked channel hides the button that switches channels.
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
            RefreshChannel();
        }

        public void SetChannel(ChatType channel, bool isLock)
        {
            mChannel = channel;
            mBehavior.GetCtrl("channel_btn").SetActive(!isLock);
            RefreshChannel();
        }

        private void RefreshChannel()
        {
            mBehavior.GetLabel("channel_lab").text = LanguageManager.GetInstance().GetText("chat_channel_" + (int)mChannel);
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
