using UnityEngine;

namespace Base
{
    /// <summary>
    /// The head panel's rename: a name typed in the input goes to the server, which keeps it when it
    /// is not empty and no other player has it; the player's name then changes everywhere it shows.
    /// </summary>
    public class ModifyNameController
    {
        // Chosen here: the first commit names no rename command.
        private const short MODIFY_NAME_COMMAND = 20031;

        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private UIInput mNameInput;

        public ModifyNameController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
            mNameInput = mBehavior.GetUIInput("modify_name_input");
            mBehavior.GetLabel("modify_name_title_label").text = LanguageManager.GetInstance().GetText("modify_name_title");
            mNameInput.value = PlayerInfo.GetInstance().GetName();
            UIEventListener.Get(mBehavior.GetCtrl("modify_name_ok_btn")).onClick = OnOk;
            UIEventListener.Get(mBehavior.GetCtrl("modify_name_close_btn")).onClick = OnClose;
        }

        private void OnOk(GameObject go)
        {
            string name = mNameInput.value.Trim();
            if (name == string.Empty)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("nick_name_null"), true);
                return;
            }
            SocketNetCommand command = new SocketNetCommand(MODIFY_NAME_COMMAND, (json) =>
            {
                PlayerInfo.GetInstance().SetName(name);
                EventNotificationCenter.GetInstance().Broadcast<string>("modify_player_name", name);
                WeakTipController.Create(LanguageManager.GetInstance().GetText("modify_name_success"), true);
                OnClose(null);
            });
            command.AddField("name", name);
            SocketManager.GetInstance().Send(command);
        }

        private void OnClose(GameObject go)
        {
            mRoot.End();
        }
    }
}
