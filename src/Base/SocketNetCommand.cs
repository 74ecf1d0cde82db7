using UnityEngine;

namespace Base
{
    /// <summary>
    /// The socket command as code in namespace Base names it (Base.SocketNetCommand); it is the
    /// global SocketNetCommand.
    /// </summary>
    public class SocketNetCommand : NetCommand
    {
        public SocketNetCommand(short code, SystemDelegate.NetDelegate successCallback, SystemDelegate.NetDelegate failCallback = null)
            : base(code, successCallback, failCallback)
        {
        }

        public SocketNetCommand(MonoBehaviour behaviour, short code, SystemDelegate.NetDelegate successCallback, SystemDelegate.NetDelegate failCallback = null)
            : base(behaviour, code, successCallback, failCallback)
        {
        }
    }
}
