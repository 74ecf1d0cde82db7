using System;

/// <summary>
/// The end of the battle being shown: the scene handler of the battle registers what to do when
/// it finishes, when the player quits it from the pause menu, when it is won or lost, and on the
/// battle's special button. A new battle's handler replaces the last one's.
/// </summary>
public class BattleHandleManager
{
    private static BattleHandleManager instance_;

    private Action finishDele_;
    private Action pauseQuitDele_;
    private Action specialDele_;
    private Action<JsonValue> winDele_;
    private Action<JsonValue> failDele_;

    public static BattleHandleManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new BattleHandleManager();
        }
        return instance_;
    }

    public void AddFinishDele(Action dele)
    {
        finishDele_ = dele;
    }

    public void AddPauseQuitDele(Action dele)
    {
        pauseQuitDele_ = dele;
    }

    public void AddSpecialDele(Action dele)
    {
        specialDele_ = dele;
    }

    public void AddWinDele(Action<JsonValue> dele)
    {
        winDele_ = dele;
    }

    public void AddFailDele(Action<JsonValue> dele)
    {
        failDele_ = dele;
    }

    /// <summary>
    /// The battle playback has ended.
    /// </summary>
    public void OnBattleFinish()
    {
        if (finishDele_ != null)
        {
            finishDele_();
        }
    }

    /// <summary>
    /// The player quit the battle from the pause menu: the battle stops playing.
    /// </summary>
    public void OnPauseQuit()
    {
        TBViewBattleData.GetInstance().StopBattle();
        if (pauseQuitDele_ != null)
        {
            pauseQuitDele_();
        }
    }

    public void OnSpecial()
    {
        if (specialDele_ != null)
        {
            specialDele_();
        }
    }

    /// <summary>
    /// For battles the server decided already: the result (1 won) is read under resultKey from
    /// the battle's extend data, and the win or fail handler gets that data.
    /// </summary>
    public void SendFinishCommad(string resultKey)
    {
        JsonValue extendData = TBBattleContext.GetInstance().GetBattleExtendData();
        EndBattle(extendData.Get(resultKey).GetInt() == 1, extendData);
    }

    /// <summary>
    /// Reports the battle fought here to the server with the given command; the reply goes to the
    /// win or fail handler, by the result of the battle shown.
    /// </summary>
    public void SendFinishNetCommand(short code, JsonValue fields)
    {
        SocketNetCommand command = new SocketNetCommand(code, OnFinishReply);
        command.SetField(fields);
        SocketManager.GetInstance().Send(command);
    }

    private void OnFinishReply(JsonValue json)
    {
        EndBattle(TBBattleContext.GetInstance().GetLastResult() == 1, json);
    }

    private void EndBattle(bool isWin, JsonValue json)
    {
        Action<JsonValue> dele = isWin ? winDele_ : failDele_;
        if (dele != null)
        {
            dele(json);
        }
    }
}
