/*
 * Builds the promotion panel for one eidolon id, or for the hero when no eidolon has that id.
 * Create loads the panel and the constructor binds its labels and buttons; Create then sets
 * mEidolonId and calls Refresh, so the id must be in place before any redraw. Each promotion
 * button first runs a fresh CheckTips on the eidolon's tip handler and asks it whether the step is
 * allowed. Send then either shows a refusal tip or sends a socket command, and OnPromoted applies
 * the reply, replaces the stored eidolon record, broadcasts refresh events and redraws. An
 * OnResume listener redraws the panel whenever it is shown again.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The promotion panel of one eidolon (from the handbook or the lineup): its name, level, star and
    /// power, its promotions (the exp potions, the star, a rune, a talent, a skill: each refused where
    /// its tip handler says no, else sent to the server), and the rebirth panel that it opens. Shown
    /// again when a panel over it closes.
    /// </summary>
    public class PromoteController
    {
        /// <summary>
        /// Asset name that Create loads the panel from.
        /// </summary>
        private const string GUI_PATH = "PromotePanel";

        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private UILabel mNameLabel;
        private UILabel mLevelLabel;
        private UILabel mStarLabel;
        private UILabel mFightLabel;
        private GameObject mRebirthBtn;
        private GameObject mPromoteRows;
        private UILabel mInfoLabel;
        /// <summary>
        /// Stays 0 through the constructor and is set by Create. Refresh and every command read it,
        /// so a panel made without Create has no eidolon to act on.
        /// </summary>
        private int mEidolonId;
        // The promotions' commands (chosen; the first commit names none).
        private const short LEVEL_UP_CMD = 21102;
        private const short ADVANCE_STAR_CMD = 21103;
        private const short RUNE_UP_CMD = 21104;
        private const short GIFT_UP_CMD = 21105;
        private const short SKILL_UP_CMD = 21106;

        public PromoteController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.GetComponent<UIComponent>();
            mNameLabel = mBehavior.GetLabel("promote_name_label");
            mLevelLabel = mBehavior.GetLabel("promote_level_label");
            mStarLabel = mBehavior.GetLabel("promote_star_label");
            mFightLabel = mBehavior.GetLabel("promote_fight_label");
            mRebirthBtn = mBehavior.GetCtrl("promote_rebirth_btn");
            // The caption's text key is the same as the label object's name.
            mBehavior.GetLabel("promote_rebirth_btn_label").text = LanguageManager.GetInstance().GetText("promote_rebirth_btn_label");
            UIEventListener.Get(mRebirthBtn).onClick = OnRebirth;
            mPromoteRows = mBehavior.GetCtrl("promote_rows");
            mInfoLabel = mBehavior.GetLabel("promote_info_label");
            // Each row's caption key is built as promote_<row>_btn_label, so a new row needs both
            // a label object and a text entry of that name.
            foreach (string row in new string[] { "level", "star", "rune", "gift", "skill" })
            {
                mBehavior.GetLabel("promote_" + row + "_btn_label").text = LanguageManager.GetInstance().GetText("promote_" + row + "_btn_label");
            }
            UIEventListener.Get(mBehavior.GetCtrl("promote_level_btn")).onClick = OnLevelUp;
            UIEventListener.Get(mBehavior.GetCtrl("promote_star_btn")).onClick = OnAdvanceStar;
            UIEventListener.Get(mBehavior.GetCtrl("promote_rune_btn")).onClick = OnRuneUp;
            UIEventListener.Get(mBehavior.GetCtrl("promote_gift_btn")).onClick = OnGiftUp;
            UIEventListener.Get(mBehavior.GetCtrl("promote_skill_btn")).onClick = OnSkillUp;
            UIEventListener.Get(mBehavior.GetCtrl("promote_close_btn")).onClick = OnClose;
            // The listener is registered under this panel object's instance id, so each open panel
            // gets its own OnResume.
            mRoot.AddEventListener("OnResume", OnResume, mBehavior.gameObject.GetInstanceID().ToString());
        }

        public static PromoteController Create(int eidolonId)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            PromoteController controller = BaseBehavior.GetControllerObj<PromoteController>(go);
            // The id is set before Refresh because the constructor ran with mEidolonId still 0.
            controller.mEidolonId = eidolonId;
            controller.Refresh();
            return controller;
        }

        /// <summary>
        /// The hero (no eidolon of that id) shows its own level and star and has no rebirth.
        /// </summary>
        private void Refresh()
        {
            EidolonInfo info = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(mEidolonId);
            // A null info stands for the hero. The rebirth button and promotion rows are hidden,
            // so only the name, level, star and power labels remain.
            mRebirthBtn.SetActive(info != null);
            mPromoteRows.SetActive(info != null);
            if (info == null)
            {
                HeroInfo hero = HeroManager.GetInstance().GetHeroInfo();
                mNameLabel.text = PlayerInfo.GetInstance().GetName();
                mLevelLabel.text = "LV." + hero.GetLevel();
                mStarLabel.text = BJUtility.CreateQualityStar(hero.GetStar(), false);
                mFightLabel.text = hero.GetBattleCombat().ToString();
                return;
            }
            mNameLabel.text = EidolonManager.GetInstance().GetEidolonConfig(mEidolonId).GetName();
            mLevelLabel.text = "LV." + info.GetLevel();
            mStarLabel.text = BJUtility.CreateQualityStar(info.GetStar(), false);
            mFightLabel.text = info.GetBattleCombat().ToString();
            // Rune ids are joined with a leading space each, e.g. ids 3 and 7 give " 3 7".
            string runes = string.Empty;
            foreach (int id in info.GetRuneInfo().Keys)
            {
                runes += " " + id;
            }
            string gifts = string.Empty;
            foreach (EidolonGiftInfo gift in info.GetGiftInfo().Values)
            {
                // Each gift is shown as its battle_prop_<name> text followed by its current talent
                // level.
                gifts += " " + LanguageManager.GetInstance().GetText("battle_prop_" + gift.GetGiftName()) + " " + gift.GetCurTalentLv();
            }
            string skills = string.Empty;
            foreach (BattleSkill skill in info.GetSkills().Values)
            {
                skills += " " + LanguageManager.GetInstance().GetText(skill.GetSkillConfig().GetName()) + " " + skill.GetLevel();
            }
            // The info template receives four values in this order: exp, runes, gifts, skills.
            mInfoLabel.text = string.Format(LanguageManager.GetInstance().GetText("promote_info_label"), info.GetExp(), runes, gifts, skills);
        }

        private void OnResume(GameObject go)
        {
            Refresh();
        }

        private EidolonInfoTipHandler CheckedTips()
        {
            EidolonInfoTipHandler handler = EidolonManager.GetInstance().GetTipHandler(mEidolonId);
            // CheckTips runs before every question, so each answer reflects the state at the
            // moment of the click.
            handler.CheckTips();
            return handler;
        }

        private void OnLevelUp(GameObject go)
        {
            // A null key means the command carries only the eidolon id.
            Send(LEVEL_UP_CMD, CheckedTips().IsExpPotionCanUse(), null, 0);
        }

        private void OnAdvanceStar(GameObject go)
        {
            Send(ADVANCE_STAR_CMD, CheckedTips().JudgeCanAdvance(), null, 0);
        }

        private void OnRuneUp(GameObject go)
        {
            EidolonInfoTipHandler handler = CheckedTips();
            int runeId = 0;
            // Takes the first rune id, in the map's enumeration order, for which IsRuneItemUp is
            // true; the runeId == 0 test makes later matches be skipped. If none matches, runeId
            // stays 0.
            foreach (int id in handler.GetRuneUpMap().Keys)
            {
                if (runeId == 0 && handler.IsRuneItemUp(id))
                {
                    runeId = id;
                }
            }
            Send(RUNE_UP_CMD, handler.IsRuneUp(), "runeId", runeId);
        }

        private void OnGiftUp(GameObject go)
        {
            EidolonInfoTipHandler handler = CheckedTips();
            int giftType = 0;
            // Candidate gift types come from the eidolon's own gift map. The first type the
            // handler approves is taken, and 0 means none was found, which is what refuses the
            // send.
            foreach (int type in EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(mEidolonId).GetGiftInfo().Keys)
            {
                if (giftType == 0 && handler.IsGiftItemUp(type))
                {
                    giftType = type;
                }
            }
            Send(GIFT_UP_CMD, giftType != 0, "giftType", giftType);
        }

        private void OnSkillUp(GameObject go)
        {
            // A skill id of 0 means there is nothing to raise, and that same value decides the
            // refusal.
            int skillId = CheckedTips().GetSkillUpId();
            Send(SKILL_UP_CMD, skillId != 0, "skillId", skillId);
        }

        /// <summary>
        /// A promotion the tip handler allows goes to the server (key and id name what is raised);
        /// otherwise a tip refuses it.
        /// </summary>
        private void Send(short code, bool isCan, string key, int id)
        {
            if (!isCan)
            {
                // Every refused promotion shows the same general error text.
                WeakTipController.Create(LanguageManager.GetInstance().GetText("global_error_1331"), true);
                return;
            }
            // Only a success callback is registered, so a failed reply runs no code on this panel.
            SocketNetCommand cmd = new SocketNetCommand(code, OnPromoted);
            cmd.AddField("eidolonId", mEidolonId);
            if (key != null)
            {
                // The extra field is added only when the promotion names what is raised, e.g.
                // runeId = 7.
                cmd.AddField(key, id);
            }
            SocketManager.GetInstance().Send(cmd);
        }

        /// <summary>
        /// The costs leave the bag and the raised eidolon replaces its record; the tips, the handbook
        /// and this panel follow (the lineup refreshes when it is shown again).
        /// </summary>
        private void OnPromoted(JsonValue json)
        {
            RewardManager.GetInstance().ProcessCurrency(json, false, false);
            EidolonInfo info = new EidolonInfo();
            // The reply must carry an "eidolon" object. A new EidolonInfo is built from it and
            // replaces the stored record as a whole.
            info.Init(json.Get("eidolon"));
            EidolonManager.GetInstance().ChangeEidolonInfo(info);
            EventNotificationCenter.GetInstance().Broadcast("eidolon_info_refresh");
            EventNotificationCenter.GetInstance().Broadcast("back_refresh_eidolonhandbook_panel_list");
            // Refresh reads the record that was just replaced, so the labels show the raised
            // values.
            Refresh();
        }

        private void OnRebirth(GameObject go)
        {
            // The rebirth panel is given this controller along with the eidolon id.
            EidolonRebirthController.Create(mEidolonId, this);
        }

        private void OnClose(GameObject go)
        {
            mRoot.End();
        }
    }
}
