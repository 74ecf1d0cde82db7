/*
 * Describes a network command by its code and a JSON field map that callers fill before
 * SocketManager sends it; Dispatch writes the round trip in milliseconds to spanTime.
 * BlockCallableHandler closes the wait layer after a blocking command's success or failure once no
 * task remains.
 */
using UnityEngine;
using Priveza;

public class BlockCallableHandler : SimpleCallableHandler
{
    public BlockCallableHandler(SocketNetCommand command) : base(command)
    {
    }

    protected override void SuccessCallbackImpl(NetResponse response)
    {
        base.SuccessCallbackImpl(response);
        FinalCallback();
    }

	public override void FailCallback()
	{
		base.FailCallback();
        FinalCallback();
	}
    public override void FinalCallback()
    {
        // Dispatch removes the answered task before calling its handler, so the last waiting
        // answer sees no task here and closes the layer.
        if(!ExecutionManager.GetInstance().HasTask())
        {
            SocketManager.GetInstance().CloseWaitLayer();
        }
    }
}

public class NetCommand
{
    protected short code_;
    protected JsonValue fieldMap_ = new JsonValue();

    public int spanTime
    {
        get;
        set;
    }

    public NetCommand()
    {

    }
      
    /// <summary>
    /// Replaces the whole map, so fields added before this call are dropped.
    /// </summary>
    public void SetField(JsonValue fields)
    {
        fieldMap_ = fields;
    }

    public void AddField(string key, int value)
    {
        fieldMap_.Add(key, value);
    }

    public void AddField(string key, long value)
    {
        fieldMap_.Add(key, value);
    }

    public void AddField(string key, string value)
    {
        fieldMap_.Add(key, value);
    }

    public void AddField(string key, JsonValue value)
    {
        fieldMap_.Add(key, value);
    }

    public short GetCommandCode()
    {
        return code_;
    }

    public virtual void Response(string recvStr)
	{

	}
}
