namespace Priveza
{
    /// <summary>
    /// Hands the answer to a command to its callbacks, on the main thread: a success status to the
    /// success callback, an error status to the fail callback (or, if it has none and global
    /// handling is on, to a tip with the error's text).
    /// </summary>
    public class SimpleCallableHandler
    {
        protected SocketNetCommand command_;
        protected NetResponse response_;

        public SimpleCallableHandler(SocketNetCommand command)
        {
            command_ = command;
        }

        public SocketNetCommand GetCommand()
        {
            return command_;
        }

        public void Call(NetResponse response)
        {
            response_ = response;
            if (response.IsSuccess())
            {
                SuccessCallbackImpl(response);
            }
            else
            {
                FailCallback();
            }
        }

        protected virtual void SuccessCallbackImpl(NetResponse response)
        {
            command_.OnSuccess(response.GetJson());
        }

        public virtual void FailCallback()
        {
            if (command_.HasFailCallback())
            {
                command_.OnFail(response_.GetJson());
            }
            else if (command_.IsDoGlobalHandle())
            {
                BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("global_error_" + response_.GetStatusCode()), true);
            }
        }

        public virtual void FinalCallback()
        {
        }
    }
}
