/*
 * Holds the text lookup keys for the guild screens and messages as read-only string fields on one
 * shared object reached through GetInstance. Controllers read a field and hand its value either to
 * a BJLanguageTextPair's key, which Refresh then resolves, or to
 * GuildCommonFunc.CreateWeakTipFromKey for a short message. The object is built on the first
 * request and reused until Discard clears the static reference. Most values equal their field
 * names, but a few point at differently spelled or prefixed keys, so the value, not the field
 * name, is what the text tables must contain.
 */
namespace Base
{
	/// <summary>
	/// The fields are readonly instance members rather than const, so callers must go through an
	/// instance. Their values are fixed when the object is built and cannot be reassigned
	/// afterwards.
	/// </summary>
	public class GuildLanguageString
	{
		/// <summary>
		/// The shared object. It is null before the first GetInstance call and null again after
		/// Discard.
		/// </summary>
		private static GuildLanguageString instance_ = null;
		/// <summary>
		/// Stored like any other key. Nothing in this class treats it specially, so any meaning of
		/// "no text" depends on whoever reads it.
		/// </summary>
		public readonly string null_key = "null_key";
		
		//guild panel
		public readonly string guild_list = "guild_list";
		/// <summary>
		/// Values are matched exactly against the text tables, spelling included. Changing a value
		/// here needs the same change in the tables, or the lookup no longer finds its entry.
		/// </summary>
		public readonly string guild_rank = "guild_rank";
		public readonly string reflesh_guild_list = "reflesh_guild_list";
		public readonly string find_guild = "find_guild";
		public readonly string create_guild = "create_guild";
		public readonly string input_guild_name = "input_guild_name";
		public readonly string search_guild = "search_guild";
		public readonly string no_suck_guild = "no_suck_guild";
		
		//guild create panel
		public readonly string create_guild_desc = "create_guild_desc";
		/// <summary>
		/// A plain hint caption for the name field. The failures for a rejected name, such as
		/// format, length, repeat or sensitive word, have their own tip_ keys further down.
		/// </summary>
		public readonly string guild_name_tip = "guild_name_tip";
		
		//guild item panel
		public readonly string guild_applyfor = "guild_applyfor";
		public readonly string guild_cancal_applyfor = "guild_cancal_applyfor";
		
		//guild detail panel
		public readonly string guild_view = "guild_view";
		public readonly string guild_turnplate = "guild_turnplate";
		public readonly string guild_shop = "guild_shop";
		public readonly string guild_boss = "guild_boss";
		public readonly string guild_fight = "guild_fight";
		public readonly string guild_function_open = "guild_function_open";
		public readonly string guild_function_condition = "guild_function_condition";

		
		//guild main my guild panel
		public readonly string guild_presidert_name = "guild_presidert_name";
		public readonly string guild_member_manage = "guild_member_manage";
		public readonly string guild_manage = "guild_manage";
		public readonly string guild_right_appointed_vicepresident = "guild_right_appointed_vicepresident";
		public readonly string guild_right_appointed_member = "guild_right_appointed_member";
		public readonly string guild_right_assignment_president = "guild_right_assignment_president";
		public readonly string guild_right_expel_out_guild = "guild_right_expel_out_guild";
		public readonly string guild_application_agree = "guild_application_agree";
		public readonly string guild_application_refuse = "guild_application_refuse";
		public readonly string guild_log_title = "guild_log_title";
		public readonly string guild_contribute = "guild_contribute";		
		public readonly string guild_duty_president = "guild_duty_president";
		public readonly string guild_duty_vicepresident = "guild_duty_vicepresident";
		public readonly string guild_duty_member = "guild_duty_member";
		
		//guild member list panel
		public readonly string guild_member_list_title = "guild_member_list_title";
		
		//guild wealth panel
		public readonly string guild_wealth_title = "guild_wealth_title";
		public readonly string guild_persion_contribute = "guild_persion_contribute";
		public readonly string guild_quit = "guild_quit";
		public readonly string guild_quit_tip = "guild_quit_tip";
		
		//guild member info panel
		public readonly string guild_add_friend = "guild_add_friend";
		public readonly string guild_visit = "guild_visit";
		
		//guild detail info panel
		public readonly string guild_level = "guild_level";
		public readonly string guild_wealth = "guild_wealth";
		public readonly string guild_update = "guild_update";

		//guild manage panel
		public readonly string guild_apply_list_title = "guild_apply_list_title";
		public readonly string guild_basic_info = "guild_basic_info";
		public readonly string guild_apply_join = "guild_apply_join";
		public readonly string guild_cancel_apply_join = "guild_cancel_apply_join";
		public readonly string guild_name_title = "guild_name_title";
		public readonly string guild_icon_name_title = "guild_icon_name_title";
		public readonly string guild_input_name_tip = "guild_input_name_tip";
		public readonly string guild_create = "guild_create";
		public readonly string guild_manage_title = "guild_manage_title";
		public readonly string guild_info = "guild_info";
		public readonly string guild_member = "guild_member";
		public readonly string guild_join_guild_manager = "guild_join_guild_manager";
		public readonly string guild_change_badge = "guild_change_badge";
		public readonly string guild_modify_bulletin = "guild_modify_bulletin";
		public readonly string guild_confirm = "guild_confirm";
		public readonly string guild_devote = "guild_devote";
		public readonly string guild_task = "guild_task";
		public readonly string guild_current_level = "guild_current_level";
		public readonly string guild_update_need_wealth = "guild_update_need_wealth";
		public readonly string guild_current_wealth = "guild_current_wealth";
		public readonly string guild_join_apply = "guild_join_apply";
		public readonly string guild_dismiss = "guild_dismiss";
		
		
		//guild item list panel
		public readonly string guild_formation = "guild_formation";
		public readonly string guild_learn_from_each = "guild_learn_from_each";
		
		//guild log panel
		public readonly string guild_day_ago = "guild_day_ago";
		/// <summary>
		/// Relative-time keys for days, hours, minutes and seconds. The log item controller in this
		/// document does not read them; it formats each entry's time directly as MM-dd and HH:mm.
		/// </summary>
		public readonly string guild_hour_ago = "guild_hour_ago";
		public readonly string guild_minute_ago = "guild_minute_ago";
		public readonly string guild_second_ago = "guild_second_ago";
		/// <summary>
		/// Unlike its neighbours, this value is not the field name. The text comes from the entry
		/// under the store_ key named here, so editing that entry also changes every other lookup
		/// of the same key.
		/// </summary>
		public readonly string guild_refresh_title = "store_upper_middle_refresh_label";
		/// <summary>
		/// This value also borrows a key outside the guild_ prefix, so the displayed text is
		/// whatever the activity_state_1 entry holds.
		/// </summary>
		public readonly string guild_already_finish = "activity_state_1";
		//---------------global boss------------------------
		public readonly string guild_title_call_member = "guild_title_call_member";
		public readonly string guild_title_join_lock = "guild_title_join_lock";
		/// <summary>
		/// Read in two places: as the rule button caption on the lock-demon panel, and as the
		/// window title the rule dialog passes to BaseStandWindowUiController.
		/// </summary>
		public readonly string guild_title_rule = "guild_title_rule";
		
		//-------------launch menu-----------------------
		public readonly string guild_title_register = "guild_title_register";
		public readonly string guild_title_setdefence = "guild_title_setdefence";
		public readonly string guild_title_enter_fight = "guild_title_enter_fight";
		public readonly string guild_title_badge_rank = "guild_title_badge_rank";
		public readonly string guild_title_setmember = "guild_title_setmember";
		public readonly string guild_title_defencelineup = "guild_title_defencelineup";
		public readonly string guild_title_attacklineup = "guild_title_attacklineup";
		public readonly string guild_title_leave = "guild_title_leave";
		public readonly string guild_title_attacklog = "guild_title_attacklog";
		
		//-----------guild detail view ---------------------
		public readonly string guild_title_msg = "guild_title_msg";
		public readonly string guild_title_player_donate = "guild_title_player_donate";
		public readonly string guild_title_guild_exp = "guild_title_guild_exp";
		public readonly string guild_title_donate = "guild_title_donate";
		public readonly string guild_title_shop_next_refresh_time = "guild_title_shop_next_refresh_time";
		public readonly string guild_title_worshipincentive = "guild_title_worshipincentive";
		public readonly string guild_title_rainbowfruit = "guild_title_rainbowfruit";
		public readonly string guild_title_darkhit = "guild_title_darkhit";
		public readonly string guild_title_lockdemon = "guild_title_lockdemon";
		public readonly string guild_title_guildboss = "guild_title_guildboss";
		public readonly string guild_title_worship = "guild_title_worship";
		public readonly string guild_title_incentive = "guild_title_incentive";
		public readonly string guild_title_today_can_worshipincentivecounts = "guild_title_today_can_worshipincentivecounts";
		public readonly string guild_title_fail = "guild_title_fail";
		public readonly string guild_title_today_can_pickcounts = "guild_title_today_can_pickcounts";
		public readonly string guild_title_get_fruit_reward = "guild_title_get_fruit_reward";
		public readonly string guild_title_today_can_attack_counts = "guild_title_today_can_attack_counts";
		
		public readonly string guild_title_next_monster_attack_times = "guild_title_next_monster_attack_times";
		public readonly string guild_title_monster_fighting_tip = "guild_title_monster_fighting_tip";
		
		public readonly string guild_title_president_not_open_activity = "guild_title_president_not_open_activity";
		public readonly string guild_title_activity_already_finish = "guild_title_activity_already_finish";
		public readonly string guild_title_icoming = "guild_title_icoming";
		/// <summary>
		/// The value is not identical to the field name. The text comes from the entry under the
		/// value exactly as written.
		/// </summary>
		public readonly string guild_title_pickup = "guild_ttile_pickup";
		public readonly string guild_title_join = "guild_title_join";
		public readonly string guild_title_guild = "guild_title_guild";
		public readonly string guild_title_fight = "guild_title_fight";
		public readonly string guild_title_dont_turnon = "guild_title_dont_turnon";
		public readonly string guild_title_unknow = "guild_title_unknow";
		
		public readonly string guild_title_notinwar = "guild_title_notinwar";
		public readonly string guild_title_fightcapacity = "guild_title_fightcapacity";
		public readonly string guild_title_locatedat = "guild_title_locatedat";
		public readonly string guild_title_enemy_city_prefix = "guild_title_enemy_city_prefix";
		public readonly string guild_title_none = "guild_title_none";
		public readonly string guild_title_can_attack_times = "guild_title_can_attack_times";
		public readonly string guild_title_cost = "guild_title_cost";
		
		public readonly string guild_title_buy = "guild_title_buy";
		
		///////////////////tips language/////////////////////////
		//creat join quit manager member
		public readonly string tip_guild_send_apply_seccess = "tip_guild_send_apply_seccess";
		public readonly string tip_guild_send_apply_fail = "tip_guild_send_apply_fail";
		public readonly string tip_quit_guild_fail = "tip_quit_guild_fail";
		public readonly string tip_get_guild_info_fail = "tip_get_guild_info_fail";
		public readonly string tip_get_guild_application_list_fail = "tip_get_guild_application_list_fail";
		public readonly string tip_guild_name_not_fit = "tip_guild_name_not_fit";
		public readonly string tip_create_guild_fail = "tip_create_guild_fail";
		public readonly string tip_join_guild_fail = "tip_join_guild_fail";
		public readonly string tip_refuse_join_guild_fail = "tip_refuse_join_guild_fail";
		public readonly string tip_set_member_duty_fail = "tip_set_member_duty_fail";
		public readonly string tip_kick_out_guild_fail = "tip_kick_out_guild_fail";
		public readonly string tip_get_apply_guild_list_fail = "tip_get_apply_guild_list_fail";
		public readonly string tip_send_cancel_apply_guild_fail = "tip_send_cancel_apply_guild_fail";
		public readonly string tip_send_cancel_apply_guild_success = "tip_send_cancel_apply_guild_success";
		public readonly string tip_guild_name_format_error = "tip_guild_name_format_error";
		public readonly string tip_dismiss_guild = "tip_dismiss_guild";
		public readonly string tip_name_length_not_fit = "tip_name_length_not_fit";
		public readonly string tip_already_join_guild = "tip_already_join_guild";
		public readonly string tip_you_already_join_guild = "tip_you_already_join_guild";
		public readonly string tip_guild_name_contain_sensitive_word = "tip_guild_name_contain_sensitive_word";
		public readonly string tip_guild_desc_contain_sensitive_word = "tip_guild_desc_contain_sensitive_word";
		public readonly string tip_guild_name_repeat = "tip_guild_name_repeat";
		public readonly string tip_quit_guild_cool_time = "tip_quit_guild_cool_time";
		public readonly string tip_guild_member_already_max = "tip_guild_member_already_max";
		public readonly string tip_guild_vicepresident_count_max = "tip_guild_vicepresident_count_max";
		public readonly string tip_guild_have_other_member = "tip_guild_have_other_member";
		public readonly string tip_guild_bulletin_too_long = "tip_guild_bulletin_too_long";
		public readonly string tip_guild_still_close = "tip_guild_still_close";
		
		
		public readonly string tip_already_is_friend = "tip_already_is_friend";
		public readonly string tip_already_cancel_apply = "tip_already_cancel_apply";
		public readonly string tip_confirm_assign_president = "tip_confirm_assign_president";
		public readonly string tip_get_guild_msg_fali = "tip_get_guild_msg_fali";
		
		
		//----------donate-------------
		public readonly string tip_today_can_donate_counts = "tip_today_can_donate_counts";
		public readonly string tip_guild_donate_fail = "tip_guild_donate_fail";
		public readonly string tip_not_enough_coin = "tip_not_enough_coin";
		public readonly string tip_not_enough_diamon = "tip_not_enough_diamon";
		public readonly string tip_not_enough_guildDonate = "tip_not_enough_guildDonate";
		public readonly string tip_donate_success = "tip_donate_success";
		public readonly string tip_not_enough_donate_count = "tip_not_enough_donate_count";
		
		//-----------monster-----------
		public readonly string tip_get_worshipincentiveinfo_fail = "tip_get_worshipincentiveinfo_fail";
		public readonly string tip_pick_guild_rainbowfruit_fail = "tip_pick_guild_rainbowfruit_fail";
		public readonly string tip_get_guild_rainbowfruit_info_fail = "tip_get_guild_rainbowfruit_info_fail";
		public readonly string tip_today_pick_count_not_enough = "tip_today_pick_count_not_enough";
		
		/// <summary>
		/// The lock-demon panel shows this when its info request fails and tip_join_lockdemon_fali
		/// when a join fails. Both come from server failure callbacks, not from local checks.
		/// </summary>
		public readonly string tip_get_lockdemon_info_fail = "tip_get_lockdemon_info_fail";
		public readonly string tip_join_lockdemon_fali = "tip_join_lockdemon_fali";
		/// <summary>
		/// Shown from the failure callback of the call-member request, and the next key from its
		/// success callback. That request reaches the server through GuildOperatorLimit rather than
		/// being sent directly.
		/// </summary>
		public readonly string tip_lockdemon_callmember_fail = "tip_lockdemon_callmember_fail";
		public readonly string tip_lockdemon_callmember_success = "tip_lockdemon_callmember_success";
		/// <summary>
		/// Shown locally, with no server request, when the player's gpId already names one of the
		/// role models standing on the lock-demon panel.
		/// </summary>
		public readonly string tip_lockdemon_already_join = "tip_lockdemon_already_join";
		public readonly string tip_operator_to_ofter = "tip_operator_to_ofter";
		
		public readonly string tip_get_darkhit_info_fail = "tip_get_darkhit_info_fail";
		public readonly string tip_attack_counts_not_enough = "tip_attack_counts_not_enough";
		public readonly string tip_monster_not_exist = "tip_monster_not_exist";
		public readonly string tip_monster_just_be_attack = "tip_monster_just_be_attack";
		
		public readonly string tip_get_guild_boss_info_fail = "tip_get_guild_boss_info_fail";
		public readonly string tip_guild_boss_can_open_hour = "tip_guild_boss_can_open_hour";
		public readonly string tip_guild_boss_not_in_open_time = "tip_guild_boss_not_in_open_time";
		public readonly string tip_open_activity_fail = "tip_open_activity_fail";
		public readonly string tip_is_sure_open_guild_boss = "tip_is_sure_open_guild_boss";
		public readonly string tip_open_activity_success = "tip_open_activity_success";
		public readonly string tip_guild_boss_already_open = "tip_guild_boss_already_open";
		
		//------------guild fight-------------
		public readonly string tip_get_guild_fight_info_fail = "tip_get_guild_fight_info_fail";
		
		public readonly string tip_your_guild_not_sign = "tip_your_guild_not_sign";
		public readonly string tip_your_guild_already_sign = "tip_your_guild_already_sign";
		public readonly string tip_cant_sign_tip = "tip_cant_sign_tip";
		public readonly string tip_guild_fight_already_begin = "tip_guild_fight_already_begin";
		public readonly string tip_fight_aleady_finish = "tip_fight_aleady_finish";
		public readonly string tip_battlefield_open_time = "tip_battlefield_open_time";
		public readonly string tip_guild_fight_signup_fail = "tip_guild_fight_signup_fail";
		public readonly string tip_guild_aleady_signup = "tip_guild_aleady_signup";
		
		/// <summary>
		/// Keys in this group put guild_ before tip_, unlike the tip_ group above. Because matching
		/// is exact, the two prefixes are not interchangeable and callers should read the field
		/// rather than build the key.
		/// </summary>
		public readonly string guild_tip_module_not_open = "guild_tip_module_not_open";
		public readonly string guild_tip_set_fail = "guild_tip_set_fail";
		public readonly string guild_tip_auto_set_fail = "guild_tip_auto_set_fail";
		public readonly string guild_tip_get_badge_info_fail = "guild_tip_get_badge_info_fail";
		public readonly string guild_tip_is_sure_auto_set_member = "guild_tip_is_sure_auto_set_member";
		public readonly string guild_tip_signupend_fight_not_begin = "guild_tip_signupend_fight_not_begin";
		public readonly string guild_tip_get_city_battle_log_fail = "guild_tip_get_city_battle_log_fail";
		public readonly string guild_tip_attack_not_badge_city = "guild_tip_attack_not_badge_city";
		public readonly string guild_tip_get_attack_info_fail = "guild_tip_get_attack_info_fail";
		public readonly string guild_tip_not_defence_direct_victory = "guild_tip_not_defence_direct_victory";
		public readonly string guild_tip_buy_fail = "guild_tip_buy_fail";
		
		//-------------guildLog-----------------
		public readonly string log_president_change = "log_president_change";
		public readonly string log_vicepresident_change = "log_vicepresident_change";
		public readonly string log_member_change = "log_member_change";
		public readonly string log_new_member = "log_new_member";
		public readonly string log_kickedout = "log_kickedout";
		public readonly string log_quit = "log_quit";
		public readonly string log_devote = "log_devote";
		public readonly string log_update = "log_update";
		public readonly string log_apply_limit_change = "log_apply_limit_change";
		/// <summary>
		/// Private, so the only way to get the keys is GetInstance, which keeps at most one object
		/// in the static slot.
		/// </summary>
		private GuildLanguageString()
		{

		}
		
		/// <summary>
		/// Builds the object on the first call and returns the same reference on later calls. After
		/// Discard, the next call builds a fresh object.
		/// </summary>
		public static GuildLanguageString GetInstance()
		{
			if(instance_ == null)
			{
				instance_ = new GuildLanguageString();
			}
			return instance_;
		}
		
		/// <summary>
		/// Clears only the static reference. Controllers already holding the old object keep using
		/// it, and the next GetInstance creates a new one with identical values.
		/// </summary>
		public void Discard()
		{
			instance_ = null;
		}
	}

	


}
