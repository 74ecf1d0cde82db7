using UnityEngine;

namespace Base
{
    /// <summary>
    /// The head panel's gift code: the code typed in the input goes to the server, which grants its
    /// rewards once per player; they are shown as every reward is.
    /// </summary>
    public class CDKeyController
    {
        // Chosen here: the first commit names no gift code command.
        private const short CD_KEY_COMMAND = 20032;

        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private UIInput mCodeInput;

        public CDKeyController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
            mCodeInput = mBehavior.GetUIInput("cdkey_input");
            mBehavior.GetLabel("cdkey_title_label").text = LanguageManager.GetInstance().GetText("problem_feedback_btn_text");
            UIEventListener.Get(mBehavior.GetCtrl("cdkey_ok_btn")).onClick = OnOk;
            UIEventListener.Get(mBehavior.GetCtrl("cdkey_close_btn")).onClick = OnClose;
        }

        private void OnOk(GameObject go)
        {
            string code = mCodeInput.value.Trim();
            if (code == string.Empty)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("cdkey_empty"), true);
                return;
            }
            SocketNetCommand command = new SocketNetCommand(CD_KEY_COMMAND, (json) =>
            {
                RewardManager.GetInstance().ProcessCurrency(json);
                mCodeInput.value = string.Empty;
            });
            command.AddField("code", code);
            SocketManager.GetInstance().Send(command);
        }

        private void OnClose(GameObject go)
        {
            mRoot.End();
        }
    }
}
