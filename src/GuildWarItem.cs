/*
 * Drives one cell of the guild war map grid. InitWithTypeAndIndex stores the fort data and derives
 * the cell's column and row from its index. RefreshState then sets the owning society and whether
 * the cell can be attacked. Neighbouring cells are fetched through a delegate that maps an index
 * to an item. A cell counts as reachable when the player's society owns it or owns any cell
 * directly above, below, left or right of it. OnClick and OnlyGo use that test to open the station
 * panel in an enter, attack or view mode, or to show a short tip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Base;

public class GuildWarItem : MonoBehaviour
{
    public UISprite backGroundSpr;
    public UISprite strongHoldLevelSpr;
    public UISprite OcuppySpr;
    public UISprite StartPointSpr;
    public GameObject effect;
    public delegate GuildWarItem GuildWarItemDel(int index);
    /// <summary>
    /// Supplied by the grid owner through SetDelegate; without it no neighbour is ever found, so
    /// only owned cells are reachable.
    /// </summary>
    public GuildWarItemDel callback_;
    private GuildWarPanelController parentCtr;
    private bool IsFirstStepOpen = true;
    private string guildName = string.Empty;
    private int index_ = -1;
    private int rowCount = -1;
    private int x = -1;
    private int y = -1;
    private bool isCanAttack = true;
    public GuildWarFortInfo mInfo;
    /// <summary>
    /// Owning society id: -1 until RefreshState runs, 0 when unowned, and otherwise the value
    /// parsed from the state.
    /// </summary>
    public int mOc = -1;
    private List<GuildWarItem> hasCheckPoints = new List<GuildWarItem>();
    private List<GuildWarItem> curCheckPoints = new List<GuildWarItem>();
    private List<GuildWarItem> nextCheckPoints = new List<GuildWarItem>();

    public void Init()
    {

    }

    public void InitWithTypeAndIndex(GuildWarFortInfo info, int index, int row, GuildWarPanelController ctr)
    {
        parentCtr = ctr;
        mInfo = info;
        index_ = index;
        rowCount = row;
        // With 12 cells per row, index 25 gives x = 1 and y = 2.
        x = index % rowCount;
        y = index / rowCount;
        guildName = string.Empty;
        SetBgSpr();
        SetIsFirstStepOpen();
    }

    private void SetBgSpr()
    {
        // Type 0 hides all overlays. Type 1 shows a level sprite, type 2 a buff sprite and type 3
        // a start-point sprite.
        if (mInfo.type_ == 0)//空位置
        {
            backGroundSpr.spriteName = "d2";
            strongHoldLevelSpr.gameObject.SetActive(false);
            OcuppySpr.gameObject.SetActive(false);
            StartPointSpr.gameObject.SetActive(false);
        }
        else//有占位的
        {
            OcuppySpr.spriteName = "--";
            backGroundSpr.spriteName = "d1";
            if (mInfo.type_ == 1)
            {
                strongHoldLevelSpr.spriteName = "jd" + mInfo.level_;
                strongHoldLevelSpr.MakePixelPerfect();
            }
            else if (mInfo.type_ == 2)
            {
                // buffType 1 maps to sprite "buff0", and the icon moves to the position supplied
                // by the war panel.
                strongHoldLevelSpr.spriteName = "buff" + (mInfo.buffType_ - 1);
                strongHoldLevelSpr.transform.localPosition = parentCtr.buffIconPos;
                strongHoldLevelSpr.MakePixelPerfect();
            }
            else if (mInfo.type_ == 3)
            {
                StartPointSpr.gameObject.SetActive(true);
                strongHoldLevelSpr.gameObject.SetActive(false);
                // A guildColor of 2 gives "csd02".
                StartPointSpr.spriteName = "csd0" + mInfo.guildType_;
            }
        }
    }

    /// <summary>
    /// Takes the same decision path as OnClick, but a cell that is unreachable or cannot be
    /// attacked opens the station panel in view mode instead of showing a tip.
    /// </summary>
    public void OnlyGo()
    {
        if (mInfo.type_ == 0)
        {
            return;
        }

        if (mInfo.type_ == 3)//其他公会据点
        {
            WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_s_t"), true);
            return;
        }

        if (IsCanArrive())
        {
            if (mOc == 0)
            {
                EnterNewStrongHold();
            }
            else
            {
                if (mOc == parentCtr.mOc)
                {
                    EnterStrongHold();
                }
                else
                {
                    if (isCanAttack)
                    {
                        AttackStrongHold();
                    }
                    else
                    {
                        ShowStrongHold();
                    }
                }
            }
        }
        else
        {
            ShowStrongHold();
        }
    }

    public void RefreshState(int state)
    {
        if (state == 0)
        {
            isCanAttack = true;
            mOc = 0;
            OcuppySpr.spriteName = "--";
        }
        else
        {
            // The state packs two values: tens and above give the owner, and the last digit gives
            // the attack flag. State 71 gives owner 7 with flag 1.
            mOc = state / 10;
            int aState = state % 10;
            // The owner must be a key in the panel's society table, otherwise the lookup throws.
            OcuppySpr.spriteName = "q0" + parentCtr.societys_[mOc].color;
            // A flag of 1 blocks attacks and shows the effect, which is cloned from the panel's
            // template the first time. Any other digit allows attacks and hides the effect.
            if (aState == 1)
            {
                isCanAttack = false;
                if (!effect)
                {
                    effect = NGUITools.AddChild(gameObject, parentCtr.effect);
                }
                if (!effect.activeSelf)
                {
                    effect.SetActive(true);
                }
            }
            else
            {
                isCanAttack = true;
                if (effect)
                {
                    effect.SetActive(false);
                }
            }
        }
    }

    private void SetIsFirstStepOpen()
    {
        // Cells in columns 4 to 7 and rows 4 to 8 get false; all others get true.
        if (x >= 4 && x <= 7 && y >= 4 && y <= 8)
        {
            IsFirstStepOpen = false;
        }
        else
        {
            IsFirstStepOpen = true;
        }
    }

    public void OnClick()
    {
        if (mInfo.type_ == 0)
        {
            return;
        }

        if (mInfo.type_ == 3)//其他公会据点
        {
            WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_s_t"), true);
            return;
        }

        // Own cells open in enter mode and unowned reachable cells in new-entry mode. Cells owned
        // by another society open in attack mode when attacks are allowed, and otherwise show a
        // tip.
        if (IsCanArrive())
        {
            if (mOc == 0)
            {
                EnterNewStrongHold();
            }
            else
            {
                if (mOc == parentCtr.mOc)
                {
                    EnterStrongHold();
                }
                else
                {
                    if (isCanAttack)
                    {
                        AttackStrongHold();
                    }
                    else
                    {
                        WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_h_t"), true);
                    }
                }
            }
        }
        else
        {
            WeakTipController.Create(LanguageManager.GetInstance().GetText("g_b_n_t"), true);
        }
    }

    public void SetDelegate(GuildWarItemDel callback)
    {
        callback_ = callback;
    }

    private enum Dir
    {
        Up,
        Down,
        Left,
        Right,
    }

    /// <summary>
    /// Returns null when no lookup delegate is set; callers treat null as "no neighbour".
    /// </summary>
    private GuildWarItem GetGuildWarItemByIndex(int index)
    {
        if (callback_ != null)
            return callback_(index);
        return null;
    }

    /// <summary>
    /// 判断是否可以到达
    /// </summary>
    /// <returns></returns>
    private bool IsCanArrive()
    {
        // A cell owned by the player's society is reachable without checking its neighbours.
        if (mOc == parentCtr.mOc)
        {
            return true;
        }

        GuildWarItem tempItem;
        foreach (Dir temp in Enum.GetValues(typeof(Dir)))
        {
            tempItem = null;
            switch (temp)
            {
                case Dir.Up:
                    // Edges are guarded with the row length: with 12 per row, index 25 checks 13
                    // above, 37 below, 24 left and 26 right.
                    if (y > 0)
                    {
                        tempItem = GetGuildWarItemByIndex(index_ - rowCount);
                    }
                    break;
                case Dir.Down:
                    if (y < rowCount - 1)
                    {
                        tempItem = GetGuildWarItemByIndex(index_ + rowCount);
                    }
                    break;
                case Dir.Left:
                    if (x > 0)
                    {
                        tempItem = GetGuildWarItemByIndex(index_ - 1);
                    }
                    break;
                case Dir.Right:
                    if (x < rowCount - 1)
                    {
                        tempItem = GetGuildWarItemByIndex(index_ + 1);
                    }
                    break;
            }

            if (tempItem != null)
            {
                if (tempItem.mOc == parentCtr.mOc)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Sorts the unvisited neighbours: those whose guild name equals the player's guild id go to
    /// nextCheckPoints, and the rest are marked as checked. The given item is then marked as
    /// checked too.
    /// </summary>
    private void CheckPoint(GuildWarItem item)
    {
        GuildWarItem tempItem = null;
        foreach (Dir temp in Enum.GetValues(typeof(Dir)))
        {
            tempItem = null;
            switch (temp)
            {
                case Dir.Up:
                    if (y > 0)
                    {
                        tempItem = GetGuildWarItemByIndex(index_ - rowCount);
                    }
                    break;
                case Dir.Down:
                    if (y < 10)
                    {
                        tempItem = GetGuildWarItemByIndex(index_ + rowCount);
                    }
                    break;
                case Dir.Left:
                    if (x > 0)
                    {
                        tempItem = GetGuildWarItemByIndex(index_ - 1);
                    }
                    break;
                case Dir.Right:
                    if (x < 10)
                    {
                        tempItem = GetGuildWarItemByIndex(index_ + 1);
                    }
                    break;
            }

            if (tempItem != null && (!hasCheckPoints.Contains(tempItem)))
            {
                if (tempItem.GetGuildName().Equals(GuildManager.GetInstance().GetGuildId()))
                {
                    nextCheckPoints.Add(tempItem);

                }
                else
                {
                    hasCheckPoints.Add(tempItem);
                }
            }
        }

        hasCheckPoints.Add(item);
    }

    public string GetGuildName()
    {
        return guildName;
    }

    public void SetGuildName(string guildNameStr)
    {
        guildName = guildNameStr;
    }

    private void EnterNewStrongHold()
    {
        // Each stronghold action opens the station panel with this cell's fort data, coordinates
        // and the war space id. The first argument is 0 here, 1 for enter and 2 for attack, and
        // view mode also passes 2 plus a true flag.
        GuildWarStationPanelController.Create(0, mInfo, x, y, parentCtr.mSpaceId);
    }

    private void EnterStrongHold()
    {
        GuildWarStationPanelController.Create(1, mInfo, x, y, parentCtr.mSpaceId);
    }

    private void AttackStrongHold()
    {
        GuildWarStationPanelController.Create(2, mInfo, x, y, parentCtr.mSpaceId);
    }

    private void ShowStrongHold()
    {
        GuildWarStationPanelController.Create(2, mInfo, x, y, parentCtr.mSpaceId, true);
    }
}
