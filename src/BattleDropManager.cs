/*
 * Holds drop data for every battle in a sequence and answers per-model drop lookups for the
 * current battle only. The constructor parses the agentDropInfo array into one BattleDrops per
 * battle. UpdateBattleCount moves to another battle, and SetIsDrop can switch all lookups off.
 */
using LitJson;

public class BattleDropManager
{

    protected const string DROP_KEY = "agentDropInfo";

    /// <summary>
    /// 各场的掉落数据
    /// </summary>
    protected BattleDrops[] allDrops;

    /// <summary>
    /// 当前场次的索引
    /// </summary>
    protected int curIndex;

    /// <summary>
    /// 当前战斗场次
    /// </summary>
    protected BattleDrops cureDrops;

    /// <summary>
    /// 是否掉落
    /// </summary>
    protected bool isDrop = true;

    #region function

    public BattleDropManager(JsonValue dropData)
    {
        ParseData(dropData);
    }

    /// <summary>
    /// 设置是否掉落
    /// </summary>
    public void SetIsDrop(bool flag)
    {
        isDrop = flag;
    }

    /// <summary>
    /// Returns null when drops are switched off, no data was parsed, or the current index is out of
    /// range.
    /// </summary>
    public BattleDrop GetBattleDrop(int modelId)
    {
        if (cureDrops != null && isDrop)
        {
            return cureDrops.GetBattleDrop(modelId);
        }
        return null;
    }

    public void UpdateBattleCount(int index)
    {
        curIndex = index;
        SynBattleDrop();
    }

    protected void ParseData(JsonValue dropData)
    {
        if (dropData!=null && !dropData.IsNull())
        {
            dropData = dropData.Get(DROP_KEY);
            if (dropData != null && !dropData.IsNull())
            {
                int len = dropData.GetLength();
                allDrops = new BattleDrops[len];
                for (int i = 0; i < len; i++)
                {
                    allDrops[i] = new BattleDrops(i, dropData.Get(i));
                }
            }
            // curIndex starts at 0, so right after parsing the first battle is current.
            SynBattleDrop();
        }
        
    }

    protected void SynBattleDrop()
    {
        // An index outside the array, such as 3 with three battles, clears the current drops.
        if (allDrops != null && curIndex >= 0 && curIndex < allDrops.Length)
        {
            cureDrops = allDrops[curIndex];
        }
        else
        {
            cureDrops = null;
        }
    }

    #endregion  

}
