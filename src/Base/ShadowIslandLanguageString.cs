/*
 * Holds a fixed set of string keys as read-only fields on one shared, lazily created instance.
 * GetInstance builds the object on its first call and returns that same object afterwards. Discard
 * drops the shared reference, so the next GetInstance call builds a new object holding the same
 * values.
 */
namespace Base
{
    public class ShadowIslandLanguageString
    {
        /// <summary>
        /// Some fields hold a value that differs from the field's name, such as this one, sure and
        /// shadowisland_reset_title. Callers get the value, not the name.
        /// </summary>
        public readonly string player_lv_label = "player_level_label";
        public readonly string manager_title_label = "guild_manage_title";

        public readonly string enter_title = "enter_title";
        public readonly string exit_title = "exit_title";
        public readonly string get_reward_ui_title = "shadowisland_get_reward";
        public readonly string sure = "dialog_button_enter";
        public readonly string vs_ui_info_title = "shadowisland_vsinfo_title";
        public readonly string fightpower = "fighting_capacity";

        public readonly string go_fight = "shadowisland_fight_title";
        public readonly string down_to_rolelist = "shadowisland_down";

        public readonly string die_title = "shadowisland_die_label";

        public readonly string shadowisland_cp_opened = "shadowisland_cp_opened";
        public readonly string shadowisland_cp_close = "shadowisland_cp_close";
        public readonly string shadowisland_reset_nums = "shadowisland_reset_nums";
        public readonly string shadowisland_reset_title = "explore_reset";
        public readonly string shadowisland_tip_not_reset_times = "shadowisland_tip_not_reset_times";
        public readonly string shadowisland_tip_not_self_inembattle = "shadowisland_tip_not_self_inembattle";
        public readonly string shadowisland_tip_getInfo_fail = "shadowisland_tip_getInfo_fail";
        public readonly string shadowisland_tip_reset_fail = "shadowisland_tip_reset_fail";
        public readonly string begin_fight_fail = "begin_fight_fail";
        public readonly string title_get_reward_fail = "title_get_reward_fail";

        public readonly string shadowlsland_shadowboxes = "shadowlsland_shadowboxes";

        /// <summary>
        /// In the checkpoint group, every field's value equals the field's own name.
        /// </summary>
        public readonly string checkpoint_spookytown = "checkpoint_spookytown";
        public readonly string checkpoint_forestmist = "checkpoint_forestmist";
        public readonly string checkpoint_creepycave = "checkpoint_creepycave";
        public readonly string checkpoint_cursedcemetery = "checkpoint_cursedcemetery";
        public readonly string checkpoint_brokenangel = "checkpoint_brokenangel";
        public readonly string checkpoint_desertedtemple = "checkpoint_desertedtemple";
        public readonly string checkpoint_bloodaltar = "checkpoint_bloodaltar";
        public readonly string checkpoint_blackpatientvolcano = "checkpoint_blackpatientvolcano";
        public readonly string checkpoint_darkcastle = "checkpoint_darkcastle";
        public readonly string checkpoint_shadowsprings = "checkpoint_shadowsprings";
        public readonly string checkpoint_dragonstatue = "checkpoint_dragonstatue";
        public readonly string checkpoint_darkcity = "checkpoint_darkcity";

        /// <summary>
        /// Private so that no code outside the class can create an instance; GetInstance is the
        /// only way to get one.
        /// </summary>
        private ShadowIslandLanguageString()
        {
        }

        /// <summary>
        /// Starts null and is set on the first GetInstance call. Discard sets it back to null.
        /// </summary>
        private static ShadowIslandLanguageString instance_ = null;
        public static ShadowIslandLanguageString GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new ShadowIslandLanguageString();
            }
            return instance_;
        }

        public void Discard()
        {
            // This clears only the static reference. Any caller still holding the old object keeps
            // using it. Because every field is readonly and set by the constructor, the new
            // instance holds the same values.
            instance_ = null;
        }
    }
}
