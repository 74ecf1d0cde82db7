/*
 * Wraps a socket command so every guild request passes through shared success and failure
 * handlers. The constructors store the caller's callbacks and build a SocketNetCommand whose
 * callbacks are this class's handlers; SendCommand then hands it to the socket manager. On
 * failure, certain status codes show a tip and close the guild UI or reopen the guild entry
 * screen; only codes without a branch reach the caller's fail callback. On success, the data is
 * simply forwarded.
 */
using UnityEngine;
using enum2int;



namespace Base
{
    public class GuildNetCommand
    {

        protected SystemDelegate.NetDelegate mSucessCallBack;

        protected SystemDelegate.NetDelegate mFailCallBack;

        protected SocketNetCommand workCommand;

        /// <summary>
        /// A MonoBehaviour may be supplied to own the socket command; the other overload passes
        /// null.
        /// </summary>
        public GuildNetCommand(MonoBehaviour mBehavior, short code, SystemDelegate.NetDelegate successCallBack =null,SystemDelegate.NetDelegate failCallBack = null)
        {
            Init(mBehavior,code, successCallBack,failCallBack);
        }

        public GuildNetCommand(short code, SystemDelegate.NetDelegate successCallBack = null, SystemDelegate.NetDelegate failCallBack =null)
        {
            Init(null, code, successCallBack, failCallBack);
        }


        protected void Init(MonoBehaviour mBehavior, short code, SystemDelegate.NetDelegate successCallBack, SystemDelegate.NetDelegate failCallBack)
        {
            // The socket command is wired to this instance's handlers, not to the caller's
            // callbacks, so responses are always filtered here first.
            workCommand = new SocketNetCommand(mBehavior, code, HandlerCommnonGuildSuccess, HandlerCommonGuildException);
            mSucessCallBack = successCallBack;
            mFailCallBack = failCallBack;
        }

        public SocketNetCommand GetCommand()
        {
            return workCommand;
        }

        public void SendCommand()
        {
            // Does nothing when Init has not created a command.
            if (workCommand != null)
            {
                SocketManager.GetInstance().Send(workCommand);
            }
        }

        /// <summary>
        /// 协议异常处理
        /// </summary>
        /// <param name="data"></param>
        public void HandlerCommonGuildException(JsonValue data)
        {
            // The "sc" code is read again in each branch until one matches; codes without a branch
            // fall through to the fail callback.
            if (data.Get("sc").GetInt() == 3010)
            {
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("has_not_in_any_guild"), true);
                ExitGuildPanel();
            }
            else if (data.Get("sc").GetInt() == 3003)
            {
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("already_in_guild_tip"), true);
                CreateGuildMainPanel();
            }
            else if (data.Get("sc").GetInt() == -1)
            {
                ExitGuildPanel();
            }
            else if (data.Get("sc").GetInt() == 3038)
            {
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("guild_info_not_same_tip"), true);
                ExitGuildPanel();
            }
            else if (data.Get("sc").GetInt() == 3005)
            {
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("guild_not_permition_tip"), true);
                CreateGuildMainPanel();
            }
            else if (data.Get("sc").GetInt() == 3015)
            {
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("guild_already_cancer_apply"), true);
                CreateGuildMainPanel();
            }

            // 删除公会时
            else if (data.Get("sc").GetInt() == 3012)
            {
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("tip_guild_have_other_member"), true);
            }
            else
            {
                if (mFailCallBack != null)
                {
                    mFailCallBack(data);
                }
            }
        }
        private void CreateGuildMainPanel()
        {
            // Same steps as ExitGuildPanel, then the guild judge entry screen is created after the
            // UI has been cleared.
            EventNotificationCenter.GetInstance().Broadcast<string>("leave_guild_recovery_3d_ui", string.Empty);
            UIManager.GetInstance().CloseAllUI(true, true);
            UIManager.GetInstance().camera3D.enabled = true;
            GuildJudgeController.Create();
        }

        private void ExitGuildPanel()
        {
            // Broadcasts the 3D UI recovery event, closes every open UI and re-enables the 3D
            // camera, in that order.
            EventNotificationCenter.GetInstance().Broadcast<string>("leave_guild_recovery_3d_ui", string.Empty);
            UIManager.GetInstance().CloseAllUI(true, true);
            UIManager.GetInstance().camera3D.enabled = true;
        }
        /// <summary>
        /// 协议成功处理 
        /// </summary>
        /// <param name="data"></param>
        public void HandlerCommnonGuildSuccess(JsonValue data)
        {
            if (mSucessCallBack != null)
            {
                mSucessCallBack(data);
            }
        }
    }
}
