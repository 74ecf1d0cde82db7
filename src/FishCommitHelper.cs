using SystemDelegate;

/// <summary>
/// Sends a finished fishing session to the server; the callback gets the answer (its score and
/// rewards).
/// </summary>
public class FishCommitHelper
{
    // Command code chosen here; FishManager sends its other fishing requests on 233.
    private const short OPCODE_FISH_COMMIT = 234;

    private FishInfo fishInfo_;
    private string gpId_;
    private NetDelegate finishCallback_;

    public FishCommitHelper(FishInfo fishInfo, string gpId)
    {
        fishInfo_ = fishInfo;
        gpId_ = gpId;
    }

    public void SetFinishCallback(NetDelegate callback)
    {
        finishCallback_ = callback;
    }

    public void Send()
    {
        SocketNetCommand command = new SocketNetCommand(OPCODE_FISH_COMMIT, OnSuccess, FishManager.ErrorCodeOperate);
        command.AddField("gpId", gpId_);
        command.AddField("fishInfo", fishInfo_.Save());
        SocketManager.GetInstance().Send(command);
    }

    private void OnSuccess(JsonValue json)
    {
        if (finishCallback_ != null)
            finishCallback_(json);
    }
}
