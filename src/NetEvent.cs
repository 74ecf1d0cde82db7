/*
 * Names the event SocketManager broadcasts with each answer's code and JSON.
 */
using Priveza;

public class NetEvent
{
    public const string RESPONSE_EVENT = "RESPONSE_EVENT";

    public NetEvent()
	{

	}
}
