/*
 * Both buttons send the same command, with type 0 or 1. Only after the server agrees is the
 * player's title type stored, SET_TITLE_TYPE broadcast with it and the panel destroyed. No failure
 * callback is passed, so a refused change leaves the panel open.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Chooses which title shows under the player's name: 0 the guild, 1 the spouse.
    /// </summary>
    public class SetTitleTypeCtr
    {
        private const string GUI_PATH = "SetTitleTypePanel";

        private LSharpBehavior mBehavior;

        public SetTitleTypeCtr(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            // Each lambda passes its own fixed type, and the clicked object is ignored.
            UIEventListener.Get(mBehavior.GetCtrl("title_type_guild_btn")).onClick = (go) => SendType(0);
            UIEventListener.Get(mBehavior.GetCtrl("title_type_couple_btn")).onClick = (go) => SendType(1);
            UIEventListener.Get(mBehavior.GetCtrl("title_type_close_btn")).onClick = OnClose;
        }

        public static SetTitleTypeCtr Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            return BaseBehavior.GetControllerObj<SetTitleTypeCtr>(go);
        }

        private void SendType(int type)
        {
            SocketNetCommand cmd = new SocketNetCommand(20029, (json) =>
            {
                // The local title type changes only after a success reply.
                PlayerInfo.GetInstance().TitleType_ = type;
                EventNotificationCenter.GetInstance().Broadcast<int>(SceneEvent.SET_TITLE_TYPE, type);
                OnClose(null);
            });
            cmd.AddField("type", type);
            SocketManager.GetInstance().Send(cmd);
        }

        private void OnClose(GameObject go)
        {
            // The panel's game object is destroyed directly rather than ended through a
            // UIComponent.
            Object.Destroy(mBehavior.gameObject);
        }
    }
}
