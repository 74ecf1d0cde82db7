namespace Base
{
    // The command as code in namespace Base names it: the socket command, with the command codes
    // reached as NetCommand.X (the number is chosen here; the first commit names it only).
    public class NetCommand : global::SocketNetCommand
    {
        public NetCommand(short code, SystemDelegate.NetDelegate successCallback, SystemDelegate.NetDelegate failCallback)
            : base(code, successCallback, failCallback)
        {
        }

        public NetCommand(UnityEngine.MonoBehaviour behaviour, short code, SystemDelegate.NetDelegate successCallback, SystemDelegate.NetDelegate failCallback)
            : base(behaviour, code, successCallback, failCallback)
        {
        }

        public const short COMMAND_GUILD_LAND_OCCUPY_INFO = 23380;
    }
}
