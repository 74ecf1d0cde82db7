namespace ProtobufProto
{
    /// <summary>
    /// Event ids of the themed ("summer") activities, as the server sends them in the open act
    /// list; the tab titles are "other_act_tab_name_summerAct" + id.
    /// </summary>
    public enum Operation
    {
        CROSS_ARENA = 1,
        CHARGERETURN = 2,
        TURNING_DICE = 3,
        GROWBAG = 4,
        SOUL_CHARGE = 6,
        LUCKY_PUNCH = 8,
        SLOT_MACHINE = 11,
        ACTIVITY_DAY_CHARGE = 12,
        MATERIAL_EXCHANGE = 13,
        MATERIAL_HAND_IN = 14,
        ACTIVITY_SINGLE_CHARGE = 15,
        GUILD_DAMAGE_RANK = 17,
        ACTIVITY_SPIRIT_CONSUME = 18,
        ACTIVITY_BUY_DAY = 19,
        ACTIVITY_BUY_TIME_LIMIT = 21,
    }
}
