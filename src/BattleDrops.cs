/*
 * Maps character ids to their drop results for one battle, built from a JSON object whose keys are
 * those ids.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 每场的所有掉落信息，包含最多6个角色的掉落结果
/// </summary>
public class BattleDrops
{

    protected int battleCount;

    protected Dictionary<int, BattleDrop> drops = new Dictionary<int, BattleDrop>();

    public BattleDrops(int count, JsonValue data)
    {
        battleCount = count;
        string[] keys = data.GetKeys();
        JsonValue d=null;
        foreach (string k in keys)
        {
            // A key that is not an integer makes int.Parse throw; keys such as 01 and 1 parse to
            // the same id, and the later one wins.
            int charId = int.Parse(k);
            d = data.Get(k);

            BattleDrop bd = new BattleDrop(charId, d);
            drops[charId] = bd;
           
        }
    }

    #region function

    public int GetBattleCount()
    {
        return battleCount;
    }

    public BattleDrop GetBattleDrop(int charactorId)
    {
        if (drops.ContainsKey(charactorId))
        {
            return drops[charactorId];
        }
        return null;
    }

    #endregion
}
