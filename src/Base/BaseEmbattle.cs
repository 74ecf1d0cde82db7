using System;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// What the lineup screens share: the unit list, the slots (mRetEmbattles, a unit id per slot,
    /// 0 for an empty one), the 3D stage and the team's power.
    /// </summary>
    public abstract class BaseEmbattle
    {
        protected UIGrid iconContainer;
        protected UIScrollView scrollView;
        protected GameObject natureItemParent;
        protected GameObject natureItem;
        protected BaseEmbattleIconCtrl[] mAllIconCtrls;
        protected Embattle3DController mHandler3DCtrl;
        protected int[] mRetEmbattles = new int[0];
        // The icon index (in mAllIconCtrls) of each unit in the slots, by unit id.
        protected Dictionary<int, int> mSelectItemIndexs = new Dictionary<int, int>();
        // The arrows telling more of the list lies to the left or right.
        protected GameObject mLeftDragObj;
        protected GameObject mRightDragObj;
        // The 3D stage's handler of the player's drags.
        protected EmbattleHandler mHandler;
        protected EmbattleDragItemCtrl dragCtrl;
        protected LSharpBehavior mBaseBehavior;

        protected BaseEmbattle()
        {
        }

        protected BaseEmbattle(LSharpBehavior behavior)
        {
            mBaseBehavior = behavior;
        }

        protected virtual void InitData()
        {
        }

        protected virtual void RefreshIcons()
        {
            iconContainer.Reposition();
        }

        /// <summary>
        /// A unit was dropped on slot selectedIndex; optionData says from where (see the screens).
        /// </summary>
        protected virtual void OnSelectNotify(int selectedIndex, int optionData, bool replay)
        {
        }

        protected virtual void SetEmbattleData(int pos, int unitId, int replayIndex = -1)
        {
            mRetEmbattles[pos] = unitId;
        }

        protected void SwapPos(int posA, int posB)
        {
            int unitId = mRetEmbattles[posA];
            mRetEmbattles[posA] = mRetEmbattles[posB];
            mRetEmbattles[posB] = unitId;
        }

        protected void SetIconActive(BaseEmbattleIconCtrl ctrl, bool active)
        {
            ctrl.SetSelectable(active);
        }

        /// <summary>
        /// The slots' unit ids, as the server takes a team.
        /// </summary>
        protected JsonValue GetTeamJson()
        {
            JsonValue team = JsonValue.Array();
            foreach (int unitId in mRetEmbattles)
            {
                team.Add(unitId);
            }
            return team;
        }

        /// <summary>
        /// A click on a unit icon: a unit in the slots leaves them; another goes to the first empty
        /// slot (optionData: unit id * 1000 + icon index).
        /// </summary>
        protected void OnSelectItem(BaseEmbattleIconCtrl icon)
        {
            if (mHandler3DCtrl == null)
            {
                return;
            }
            int unitId = icon.GetUnitId();
            int pos = Array.IndexOf(mRetEmbattles, unitId);
            if (pos >= 0)
            {
                mHandler3DCtrl.ChangeTeamPos(pos, 0);
                SetEmbattleData(pos, 0);
                return;
            }
            pos = Array.IndexOf(mRetEmbattles, 0);
            if (pos >= 0)
            {
                OnSelectNotify(pos, unitId * 1000 + Array.IndexOf(mAllIconCtrls, icon), true);
            }
        }

        /// <summary>
        /// The player dragged the unit of slot fromPos on the 3D stage onto slot toPos, or off the
        /// stage (toPos -1).
        /// </summary>
        protected void Handler3DAjust(int fromPos, int toPos)
        {
            if (toPos < 0)
            {
                mHandler3DCtrl.ChangeTeamPos(fromPos, 0);
                SetEmbattleData(fromPos, 0);
                return;
            }
            mHandler3DCtrl.SwapTeamPos(fromPos, toPos);
            SwapPos(fromPos, toPos);
        }

        /// <summary>
        /// One item per nature of the player's units (hero and eidolons), in nature order.
        /// </summary>
        protected void CreateNatureItem()
        {
            List<int> natures = new List<int>();
            HeroInfo hero = HeroManager.GetInstance().GetHeroInfo();
            if (hero != null)
            {
                natures.Add(hero.GetNature());
            }
            foreach (EidolonInfo info in EidolonManager.GetInstance().GetEidolonInfoMap().Values)
            {
                if (!natures.Contains(info.GetNature()))
                {
                    natures.Add(info.GetNature());
                }
            }
            natures.Sort();
            foreach (int nature in natures)
            {
                GameObject go = NGUITools.AddChild(natureItemParent, natureItem);
                go.SetActive(true);
                go.GetComponentInChildren<UISprite>().spriteName = "nature_" + nature;
            }
            natureItem.SetActive(false);
            natureItemParent.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// The summed battle power of the player's units in the slots: the hero's and the
        /// eidolons'.
        /// </summary>
        protected int GetSelfTeamPower()
        {
            int power = 0;
            HeroInfo hero = HeroManager.GetInstance().GetHeroInfo();
            foreach (int unitId in mRetEmbattles)
            {
                if (unitId == 0)
                {
                    continue;
                }
                if (hero != null && unitId == hero.GetCharactorId())
                {
                    power += hero.GetBattleCombat();
                    continue;
                }
                EidolonInfo info = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(unitId);
                if (info != null)
                {
                    power += info.GetBattleCombat();
                }
            }
            return power;
        }
    }
}
