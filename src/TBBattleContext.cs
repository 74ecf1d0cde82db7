/// <summary>
/// The battle being shown: its type, whether the view is reversed (the player's side drawn as the
/// defender), the playback speed, the last round's result and the extra data sent with it.
/// </summary>
public class TBBattleContext
{
    private static TBBattleContext instance_ = new TBBattleContext();

    private TBBattleType battleType_;
    private bool isRevert_;
    private float speedRate_ = 1f;
    private int lastResult_;
    private JsonValue extendData_ = new JsonValue();

    public static TBBattleContext GetInstance()
    {
        return instance_;
    }

    /// <summary>
    /// Reads "battleType", "isRevert", "speedRate", "lastResult" and "battleInfo" (the extend data); missing keys
    /// keep their defaults.
    /// </summary>
    public void Init(JsonValue battleData)
    {
        battleType_ = (TBBattleType)battleData.Get("battleType").GetInt();
        isRevert_ = battleData.Get("isRevert").GetBoolean();
        speedRate_ = battleData.HasKey("speedRate") ? battleData.Get("speedRate").GetFloat() : 1f;
        lastResult_ = battleData.Get("lastResult").GetInt();
        extendData_ = battleData.Get("battleInfo");
    }

    public TBBattleType GetBattleType()
    {
        return battleType_;
    }

    public bool IsRevert()
    {
        return isRevert_;
    }

    /// <summary>
    /// The side a fighter is drawn on: swapped when the view is reversed.
    /// </summary>
    public bool IsAttackRevert(bool isAttack)
    {
        return isAttack ^ isRevert_;
    }

    public float GetSpeedRate()
    {
        return speedRate_;
    }

    public int GetLastResult()
    {
        return lastResult_;
    }

    public JsonValue GetBattleExtendData()
    {
        return extendData_;
    }
}
