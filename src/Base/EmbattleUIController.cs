/*
 * Runs the embattle panel for the default attack team. The constructor copies that team into a
 * six-slot array, and a coroutine one frame later fills the labels, builds the unit icon list and
 * creates the 3D team view. Choosing a list icon broadcasts EMBATTLE_CHANGE, and the unit is
 * placed in a slot when PutChosenUnit is called back. Dragging in the 3D view goes through
 * OnDragUnit. mRetEmbattles (slot to unit id, 0 for empty) and mSelectItemIndexs (unit id to icon
 * index) are kept in step, so each icon shows whether its unit is in the team.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The lineup's embattle panel (LineupPanelController.OnEmBattle): the default attack team in
    /// its slots, the hero and the eidolons to choose from (a click puts a unit in the first empty
    /// slot or takes it out; the hero can't leave), the team's power, and the save that sends the
    /// team to the server.
    /// </summary>
    public class EmbattleUIController : BaseEmbattle
    {
        // Chosen here: the first commit names no command for saving the attack team.
        private const short CMD_SAVE_EMBATTLE = 25025;
        /// <summary>
        /// mRetEmbattles always has this many entries.
        /// </summary>
        private const int SLOT_COUNT = 6;

        private const string PRE_EMBATTLE_ICON = "embattle_icon";
        private const string ICON_CONTAINER = "container";
        private const string SCROLL_VEIW = "scrollview";

        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private GameObject mPreRoleItem;
        private GameObject mPre3DTeamItem;
        private GameObject mSlots;
        private UILabel battleVal;
        private BJLanguageTextPair[] embattleLabs;
        /// <summary>
        /// The default team's index; it is sent back as "index" on save so the same team is
        /// written.
        /// </summary>
        private int mTeamIndex;
        // The unit and its icon chosen in the list, put in the slot that EMBATTLE_CHANGE brings.
        private int mChosenUnit;
        private int mChosenIcon;

        public EmbattleUIController(LSharpBehavior behavior) : base(behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.gameObject.GetComponent<UIComponent>();
            mPreRoleItem = mBehavior.GetCtrl(PRE_EMBATTLE_ICON);
            // Only the first two text pairs get keys here; the save label's key is not set in this
            // class.
            embattleLabs = new BJLanguageTextPair[3];
            embattleLabs[0] = mBehavior.GetTextPair("stand_title_label");
            embattleLabs[0].key = EmbattleLanguageString.GetInstance().embattle_title;
            embattleLabs[1] = mBehavior.GetTextPair("embattle_prname_label");
            embattleLabs[1].key = EmbattleLanguageString.GetInstance().fighting_capacity;
            embattleLabs[2] = mBehavior.GetTextPair("embattle_save_label");
            battleVal = mBehavior.GetLabel("embattle_val_label");
            mPre3DTeamItem = mBehavior.GetCtrl("embattle_obj");
            mSlots = mBehavior.GetCtrl("embattle_slots");
            iconContainer = mBehavior.GetGrid(ICON_CONTAINER);
            scrollView = mBehavior.GetCtrl(SCROLL_VEIW).GetComponent<UIScrollView>();
            mHandler = mPre3DTeamItem.GetComponent<EmbattleHandler>();
            // The 3D handler reports each drag's source and target slot to OnDragUnit.
            mHandler.AddChangeCallback(OnDragUnit);

            UIEventListener.Get(mBehavior.GetCtrl("stand_close")).onClick = OnClose;
            UIEventListener.Get(mBehavior.GetCtrl("embattle_save_btn")).onClick = OnSave;

            // The default attack team, padded to its six slots.
            AttackTeamInfo info = EmbattleManager.GetInstance().GetEmbattleInfo();
            mTeamIndex = info.GetDefauleAttackTeam();
            List<int> team = info.GetEmbattleTeam((int)EmbattleManager.Pos_Type.PosType_Main, mTeamIndex);
            mRetEmbattles = new int[SLOT_COUNT];
            // A server team [hero, 5, 7] becomes [hero, 5, 7, 0, 0, 0]; entries past six are
            // dropped.
            for (int i = 0; i < SLOT_COUNT && i < team.Count; i++)
            {
                mRetEmbattles[i] = team[i];
            }
            // Labels, icons and the 3D view are built in NextFrame, one frame after construction,
            // not in the constructor.
            mBehavior.StartCoroutine(NextFrame());
        }

        private IEnumerator NextFrame()
        {
            // Yielding 0 resumes on the next frame.
            yield return 0;
            InitData();
            InitAllIconList();
            mHandler3DCtrl = Embattle3DController.Create(mPre3DTeamItem);
            // The detect handler is attached only after RefreshTeam's coroutine has finished
            // placing the team.
            yield return mBehavior.StartCoroutine(mHandler3DCtrl.RefreshTeam(mRetEmbattles));
            mHandler3DCtrl.SetDetectHandler(mHandler);
        }

        protected override void InitData()
        {
            foreach (BJLanguageTextPair pair in embattleLabs)
            {
                pair.Refresh();
            }
            RefreshTeamInfo();
        }

        /// <summary>
        /// Icon 0 is the hero, the others the eidolons; each icon is named after its unit.
        /// </summary>
        private void InitAllIconList()
        {
            List<EidolonInfo> list = new List<EidolonInfo>(EidolonManager.GetInstance().GetEidolonInfoMap().Values);
            HeroInfo hero = HeroManager.GetInstance().GetHeroInfo();
            mAllIconCtrls = new EmbattleIconCtrl[list.Count + 1];
            for (int i = 0; i < mAllIconCtrls.Length; i++)
            {
                int unitId;
                EmbattleIconCtrl icon;
                if (i == 0)
                {
                    // The hero's icon is never given OnSelectItem, so the hero can't be picked
                    // from the list.
                    unitId = hero.GetCharactorId();
                    icon = EmbattleIconCtrl.Create(mPreRoleItem, iconContainer.gameObject, unitId, hero.GetLevel(), hero.GetStar(), hero.GetNature(), i);
                    SetIconActive(icon, false);
                }
                else
                {
                    EidolonInfo info = list[i - 1];
                    unitId = info.GetEidolonID();
                    icon = EmbattleIconCtrl.Create(mPreRoleItem, iconContainer.gameObject, unitId, info.GetLevel(), info.GetStar(), info.GetNature(), i);
                    icon.SetCallback(OnSelectItem);
                }
                icon.SetName(unitId.ToString());
                mAllIconCtrls[i] = icon;
                // isUp is true when the unit is in no slot. Units already in the team are recorded
                // in mSelectItemIndexs under their icon index.
                bool isUp = System.Array.IndexOf(mRetEmbattles, unitId) < 0;
                if (!isUp)
                {
                    mSelectItemIndexs[unitId] = i;
                }
                icon.SetIconState(isUp);
            }
            RefreshIcons();
        }

        protected override void OnSelectNotify(int selectedIndex, int optionData, bool replay)
        {
            // optionData is split as unit id times 1000 plus icon index: 25003 gives unit 25 and
            // icon 3.
            mChosenUnit = optionData / 1000;
            mChosenIcon = optionData % 1000;
            // The broadcast carries PutChosenUnit with the chosen option; the unit is placed only
            // if that delegate is called back with a slot.
            EventNotificationCenter.GetInstance().Broadcast(SceneEvent.EMBATTLE_CHANGE, selectedIndex, new SystemDelegate.IntDelegate(PutChosenUnit));
        }

        private void PutChosenUnit(int pos)
        {
            // The 3D view is changed first, then the slot data, using the icon index saved in
            // OnSelectNotify.
            mHandler3DCtrl.ChangeTeamPos(pos, mChosenUnit);
            SetEmbattleData(pos, mChosenUnit, mChosenIcon);
        }

        /// <summary>
        /// The hero stays when dragged off the stage.
        /// </summary>
        private void OnDragUnit(int fromPos, int toPos)
        {
            // toPos below zero is a drop outside the slots. Only that case is blocked for the
            // hero, so the hero can still move between slots.
            if (toPos < 0 && mRetEmbattles[fromPos] == HeroManager.GetInstance().GetHeroInfo().GetCharactorId())
            {
                return;
            }
            Handler3DAjust(fromPos, toPos);
            RefreshTeamInfo();
        }

        protected override void SetEmbattleData(int pos, int unitId, int replayIndex = -1)
        {
            // The replaced unit's icon is shown as available again and its mapping removed before
            // the new unit is written.
            int oldUnitId = mRetEmbattles[pos];
            int oldIcon;
            if (mSelectItemIndexs.TryGetValue(oldUnitId, out oldIcon))
            {
                ((EmbattleIconCtrl)mAllIconCtrls[oldIcon]).SetIconState(true);
                mSelectItemIndexs.Remove(oldUnitId);
            }
            mRetEmbattles[pos] = unitId;
            // Unit 0 empties the slot. A negative replayIndex (the default) writes the unit
            // without marking any icon.
            if (unitId != 0 && replayIndex >= 0)
            {
                mSelectItemIndexs[unitId] = replayIndex;
                ((EmbattleIconCtrl)mAllIconCtrls[replayIndex]).SetIconState(false);
            }
            RefreshTeamInfo();
        }

        /// <summary>
        /// The team's power and each slot's unit by name (empty slots blank).
        /// </summary>
        private void RefreshTeamInfo()
        {
            battleVal.text = GetSelfTeamPower().ToString();
            int heroId = HeroManager.GetInstance().GetHeroInfo().GetCharactorId();
            for (int i = 0; i < mRetEmbattles.Length; i++)
            {
                // Slot labels are children named "0" to "5"; a slot without such a child is
                // skipped.
                Transform slot = mSlots.transform.Find(i.ToString());
                if (slot == null)
                {
                    continue;
                }
                int unitId = mRetEmbattles[i];
                string name = string.Empty;
                // The hero is checked first, so its slot shows the player's name rather than an
                // eidolon config name.
                if (unitId == heroId)
                {
                    name = PlayerInfo.GetInstance().GetName();
                }
                else if (unitId != 0)
                {
                    name = EidolonManager.GetInstance().GetEidolonConfig(unitId).GetName();
                }
                slot.GetComponent<UILabel>().text = name;
            }
        }

        private void OnSave(GameObject go)
        {
            // The panel stays open until the server answers; the reply shows a success tip and
            // then closes it.
            SocketNetCommand command = new SocketNetCommand(CMD_SAVE_EMBATTLE, delegate (JsonValue json)
            {
                // EmbattleManager has taken the answer's "attackTeams" already.
                WeakTipController.Create(LanguageManager.GetInstance().GetText("embattle_save_success"), true);
                OnClose(null);
            });
            // index selects the attack team to write, and team is the JSON built by GetTeamJson.
            command.AddField("index", mTeamIndex);
            command.AddField("team", GetTeamJson());
            SocketManager.GetInstance().Send(command);
        }

        private void OnClose(GameObject go)
        {
            mRoot.End();
        }
    }
}
