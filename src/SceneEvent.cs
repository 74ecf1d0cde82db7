/// <summary>
/// Collects public string constants, each named as a game event, grouped loosely by feature under
/// comment headers. Every value is distinct. Values do not always follow the constant names: some
/// differ in wording or spelling, and some are upper case, camelCase or mixed case. Because each is
/// a const, C# copies the value into every referencing call site at compile time, so a changed
/// value reaches another assembly only when it is rebuilt.
/// </summary>
public class SceneEvent {
	public const string FETCH_PLAYER_INFO = "fetch_player_info";
	public const string COST_INFO_EVENT = "cost_info_event";
	public const string DROP_INFO_EVENT = "drop_info_event";
	/// <summary>
	/// The value ends in a capitalised "Event", unlike its neighbours; C# string equality is
	/// case-sensitive, so a match on it needs this exact casing.
	/// </summary>
	public const string REFRESH_GIFT_EVENT = "refresh_gift_Event";
	public const string FETCH_CHAT_INFO = "fetch_chat_info";
	public const string REFRESH_CHAT_AFTER_FETCH = "refresh_chat_after_fetch";
	public const string REFRESH_STORE_SUCCEED = "refresh_store_succeed";
	public const string BUY_STORE_ITEM = "buy_store_item";
	/// <summary>
	/// The value is the upper-case constant name itself, unlike the lower-case values around it.
	/// </summary>
	public const string BUY_GUILD_SHOP_ITEM = "BUY_GUILD_SHOP_ITEM";
	public const string OP_BUTTON_ANIMATION = "op_button_animation";
	/// <summary>
	/// The value is "battle_click_item", without the name's "em" prefix, so trace uses by the value
	/// as well as the name.
	/// </summary>
	public const string EMBATTLE_CLICK_ITEM = "battle_click_item";

	/// <summary>
	/// The five guide constants share the "guide_" prefix and "_event" suffix in their values.
	/// </summary>
	public const string GUIDE_INIT_EVENT = "guide_init_event";
	public const string GUIDE_NETWORK_EVENT = "guide_network_event";
	public const string GUIDE_SEND_EVENT = "guide_send_event";
	public const string GUIDE_START_EVENT = "guide_start_event";
	public const string GUIDE_ALL_END_EVENT = "guide_all_end_event";

	public const string UI_CLOSE = "ui_close";
	public const string UI_INIT_COMPLETE = "ui_init_complete";
	public const string END_BATTLE_SUNCCESS = "end_battle_sunccess";
	public const string CLOSE_SELL_PANEL = "close_sell_panel";

	public const string ANEW_LOAD = "anew_load";
	public const string REFRESH_TEMP_ITEM = "refresh_temp_item";
	public const string CLOSE_TEMP_PANEL = "close_temp_panel";
	/// <summary>
	/// These two differ only in the trailing digit, and so do their values; PRE_START_NEW_SCENE has
	/// its own value.
	/// </summary>
	public const string START_NEW_SCENE1 = "start_new_scene1";
	public const string START_NEW_SCENE2 = "start_new_scene2";
	public const string PRE_START_NEW_SCENE = "pre_start_new_scene";
	public const string END_SCENE = "end_scene";
	public const string ARENA_UNIT_TIP = "arena_unit_tip";

	public const string NOTIF_UI = "notif_ui";
	/// <summary>
	/// The value's last word is camelCase ("iconNotif") inside an otherwise snake_case string.
	/// </summary>
	public const string DISAPPEAR_AND_ICONNOTIF = "disappear_and_iconNotif";
	public const string UPGRADE_LEVEL = "upgrade_level";
	/// <summary>
	/// The name starts with RESFRESH while the value reads "refresh_hero_prop"; REFRESH_HERO_DATA
	/// further down has a different value.
	/// </summary>
	public const string RESFRESH_HERO_PROP = "refresh_hero_prop";
	/// <summary>
	/// The value is upper case; GUILD_TASK_INIT further down is a separate value,
	/// "GUILD_TASK_INIT".
	/// </summary>
	public const string TASK_INIT = "TASK_INIT";
	public const string DAILY_INIT = "daily_init";
	public const string EIDOLON_TALENT_NOTICE = "eidolon_talent_notice";
	public const string CHANGE_EIDOLON_LOT_INIT = "change_eidolon_lot_init";
	public const string SYNC_BUILD_NOTIFY_EVENT = "sync_build_notify_event";
	public const string ADD_NEW_EIDOLON = "add_new_eidolon";
	public const string BACK_REFRESH_PANEL = "back_refresh_panel";
	public const string BACK_REFRESH_EIDOLONHANDBOOK_PANEL = "back_refresh_eidolonhandbook_panel";
	/// <summary>
	/// Its value is the previous constant's value plus "_list", so the two are separate events
	/// despite the shared prefix.
	/// </summary>
	public const string BACK_REFRESH_EIDOLONHANDBOOK_PANEL_LIST = "back_refresh_eidolonhandbook_panel_list";
	public const string REFRESH_WAREHOUSE_ITEM = "refresh_warehouse_item";

	public const string LOGOUT = "logout";
	public const string ACTIVITY_UPDATE = "activity_update";
	public const string CHARGE_SUCCESS = "charge_success";
	public const string REQUEST_ACTIVITY_UPDATE = "request_activity_update";
	public const string ACTIVITY_RECEIVE_STATE_CHANGE = "activity_receive_state_change";

	public const string OTHER_ACTIVITY_NOTIF_UPDATE = "other_activity_notif_update";
	public const string OTHER_ACTIVITY_TAB_NOTIF_UPDATE = "other_activity_tab_notif_update";

	public const string NP_ACTIVITY_TAB_NOTIF_UPDATE = "np_activity_tab_notif_update";
	public const string NP_ACTIVITY_CUR_VALUE_UPDATE = "np_activity_cur_value_update";
	public const string NP_ACTIVITY_DATA_UPDATE = "np_activity_data_update";
	public const string NP_ACTIVITY_PANEL_CLOSE = "np_activity_panel_close";

	public const string OPEN_DEFAULT_PANEL = "open_default_panel";

	public const string RECOVERY_UI_IN_BATTLE = "recovery_ui_in_battle";

	public const string ACHIEVE_VALUE_CHANGED = "achieve_value_changed";

	public const string CLOSE_BUTTON = "close_button";
	public const string OPEN_BUTTON = "open_button";

	public const string FIRST_PAY_ACTIVITY_CLOSE = "first_pay_act_close";

	public const string VIP_INFO_UPDATE = "vip_info_update";
	public const string PLAYER_INFO_UPDATE = "player_info_update";

	public const string LEAVE_GUILD_RECOVERY_3D_UI = "leave_guild_recovery_3d_ui";
	public const string UPDATE_AUDIO_MUTE_STATE = "update_audio_mute_state";
	public const string UPDATE_GUILD_MEMBERS = "update_guild_members";

	public const string UNIT_INIT_COMPLETE = "unit_init_complete";

	public const string UI_RECORD_FINISH = "ui_record_finish";


	public const string EIDOLON_STORY_REFRESH = "eidolon_story_refresh";

	public const string SDK_LOGIN_CALLBACK = "sdk_login_callback";

	public const string EIDOLON_INFO_REFRESH = "eidolon_info_refresh";
	public const string HERO_MODEL_CHANG_EQUIPMENT = "hero_model_chang_equipment";
	/// <summary>
	/// This value is a suffix of HERO_MODEL_CHANG_EQUIPMENT's value above, but the two constants
	/// are separate.
	/// </summary>
	public const string CHANG_EQUIPMENT = "chang_equipment";
	// 编队
	public const string EMBATTLE_CHANGE = "embattle_change";
	// 编队训练场
	public const string EMBATTLE_ADVIACE_SHOW = "embattle_adviace_show";

	public const string EMBATTLE_GUIDE_CHANGE = "embattle_guide_change";
	// 编队tip改变
	public const string STORY_STAR_TIP = "story_star_tip";
	public const string EIDOLON_TIP_CHANGE = "eidolon_tip_change";
	public const string EQUIP_TIP_CHANGE = "equip_tip_change";
	// 屏蔽玩家发言
	public const string SHIELD_PLAYER_ACTION = "shield_player_action";
	// 艾多罗曼
	public const string EIDOLON_MAP_UPDATE = "eidolon_map_update";

	// 始祖精灵
	public const string EIDOLON_TIP_ALL_CHANGE = "eidolon_tip_all_change";

	public const string EIDOLON_TIP_RUNE = "eidolon_tip_rune";
	// 添加编队
	public const string ADD_BUILD_SUCCESS = "add_build_success";

	//英雄tip改变
	public const string HERO_TIP_CHANGE = "hero_tip_change";

	//战斗结算状态改变
	public const string BATTLE_FINISH_ENTER = "battle_finish_enter";
	//觉醒tip
	public const string AWAKE_TIP_CHANGE = "awake_tip_change";
	//觉醒
	public const string AWAKE_INFO_REFRESH = "awake_info_refresh";
	//任务tip
	public const string TASK_TIP = "task_tip";
	public const string TASK_UI_TIP = "task_ui_tip";

	/// <summary>
	/// The name reads CHPTER while the value reads "chapter", so a search by the name's spelling
	/// finds only the constant.
	/// </summary>
	public const string REFRESH_NEW_CHPTER_INFO = "refresh_new_chapter_info";

	public const string GUIDING_STATE_CHANGE = "guiding_state_change";
	//刷新万神殿
	public const string REFRESH_EIDOLON_TRIALS_UI = "refresh_eidolon_trials_ui";
	public const string REFRESH_ATTACK_TEAM = "refresh_attack_team";
	public const string PUTON_EQUIP = "puton_equip";
	public const string TAKEOFF_EQUIP = "takeoff_equip";

	/// <summary>
	/// The value is camelCase ("battleValChange"), unlike the snake_case used by most values here.
	/// </summary>
	public const string BATTLEVAL_CHANGE = "battleValChange";
	public const string TRIALS_TIP = "trials_tip";
	// 刷新活动
	public const string REFRESH_ACTIVITY = "refresh_activity";

	/// <summary>
	/// The loading, version-check, sync and start-game constants are independent values; nothing in
	/// this class ties them to an order.
	/// </summary>
	public const string LOAD_COMMON_RES_FINISH = "load_common_res_finish";
	public const string LOAD_CONFIG_FINISH = "load_config_finish"; // 没有下载config时会直接抛出该事件
	public const string LOAD_COMMON_AB_FINISH = "load_common_ab_finish";
	public const string CHECK_VERSION_FINISH = "check_version_finish";
	public const string SYNC_AB_FINISH = "sync_ab_finish";
	public const string SYNC_CONFIG_FINISH = "sync_config_finish";
	public const string START_GAME = "start_game";
	public const string STORY_MAP_INFO_REFRESH = "story_map_info_refresh";
	public const string REFRESH_HERO_DATA = "refresh_hero_data";
	public const string STORY_MAP_INFO_REFRESH_OK = "story_map_info_refresh_ok";
	public const string SWITCH_EIDOLON = "switch_eidolon";
    public const string GRAPPLE_EMBATTLE_REFRESH = "grapple_embattle_refresh";
    public const string GRAPPLE_REFRESH_STATE = "grapple_refresh_state";


    /// <summary>
    /// 拖动战斗队伍事件
    /// </summary>
    public const string GRAPPLE_TEAM_DRAG_EVENT = "grapple_team_drag_event";
    public const string GRAPPLE_BATTLE_LOST_EVENT = "grapple_battle_lost_event";
	public const string EIDOLON_INFO_CLICK_CREATED_PREFAB = "eidolon_info_click_created_prefab";
    public const string DRGON_ITEM_REFRESH_INFO = "drgon_item_refresh_info";

	public const string ARENA_EIDOLON_NOTIF = "arena_eidolon_notif";
	public const string EIDOLON_GRAPPLE_NOTIF = "eidolon_grapple_notif";
	public const string ROB_REWARD_NOTIF = "rob_reward_notif";

    // 公会 
    //任务打完会通知
	public const string GUILD_TASK_NOTIF = "guild_task_notif";
	//自己申请过入会会一直通知
	public const string GUILD_APPLY_NOTIF = "guild_apply_notif";
	//进入公会生成 GuildTaskItem 会去查询任务转态
	public const string GUILD_TASK_INIT = "GUILD_TASK_INIT";
	//公会仓库有可领取物品
    public const string GUILD_POINT_NOTIF = "guild_point_tip";
	//公会无盡价值捐献通知
    public const string GUILD_DONATE_NOTIF = "guild_donate_tip";
    /// <summary>
    /// The value reads "dongt" where the name reads "DONT".
    /// </summary>
    public const string GUILD_POINT_DONT_HAVE = "guild_point_dongt_have";

	/// <summary>
	/// "vip_lv_up" is a prefix of VIP_LV_UPGRADE's value further down; the two are separate
	/// constants.
	/// </summary>
	public const string VIP_LV_UP = "vip_lv_up";
	
	public const string LOGIN_OVER = "login_over"; // 登录完成，可以自动结束所有guide
	public const string EMBATTLE_CHANGE_EVENT = "embattle_change_event"; // 阵容变化
	public const string MAIN_TASK_VALUE_UPDATE = "main_task_value_update";
	public const string DAILY_TASK_VALUE_UPDATE = "daily_task_value_update";
	public const string REFRESH_BASE_PANEL_MAIN_TASK_TIP = "refresh_base_panel_main_task_tip";


	/// <summary>
	/// The value is PascalCase ("LoadChat"), unlike the snake_case used by most values here.
	/// </summary>
	public const string LOAD_CHAT = "LoadChat";
	public const string REFRESH_HERO_FASHION_MODEL = "refresh_hero_fashion_model";
	// 副本
	public const string REFRESH_INTERLUDE_FOLLOWER = "refresh_interlude_follower";

	public const string FASHION_ADD_EVENT = "fashion_add_event";
	public const string ORNAMENT_EVENT = "ornament_event";
	public const string ROB_ONCE_MORE = "rob_once_more";
	public const string ROB_ONCE_MORE_CALLBACK = "rob_once_more_callback";

	public const string ADVANCE_MEDAL_INIT_MATERIAL = "advance_medal_init_material";

    // 好友聊天
	public const string REFRESH_CHAT_RED = "refresh_chat_red";
	public const string RECEIVE_MSG_AND_REFRESH_RED = "receive_msg_and_refresh_red";

	// 邀请界面变化
	public const string NEED_REFRESH_FRIEND_REQUEST = "need_refresh_friend_request";

	// 故事章节通知
	public const string STORY_EIDOLON_NOTIF = "story_eidolon_notif";

	// 分享成功
	public const string APP_SHARE_OVER = "app_share_over";

	// 显示聊天界面
	public const string SHOW_CHAT_PANEL = "show_chat_panel";

	public const string CALL_BTN_STATE = "call_btn_state";

	//英雄荣誉状态和ID改变
	public const string HERO_HONOR_STATE_CHANGE = "hero_honor_state_change";
	public const string HERO_HONOR_ID_CHANGE = "hero_honor_id_change";

	//成长基金
	public const string OPEN_GROWTH_FUND_EVENT = "open_growth_fund_event";
	public const string OFFLINE_REWARD_GET_EVENT = "offline_reward_get_event";

	public const string UPDATE_WORLD_MAP_TASK = "update_world_map_task";

	public const string CHAT_WITH_NPC = "chat_with_npc";
	//左侧装备item点击
	public const string ON_EQUIPMENT_ITEM_CLICK = "on_equipment_cilck";
	//刷新编队列表
	public const string REFRESH_LIMEUP_LIST = "refreshLineup";

	/// <summary>
	/// "equip_tip" is a prefix of EQUIP_TIP_CHANGE's value; they are separate constants.
	/// </summary>
	public const string EQUIP_TIP = "equip_tip";
	//始祖精灵是否可进阶
	public const string EIDOLON_IS_CAN_PROMOTE = "eidolon_is_can_promote";

	public const string GUILD_NAME = "guild_name";
	/// <summary>
	/// The value puts the words in a different order from the name and ends in camelCase
	/// ("clickItem").
	/// </summary>
	public const string EQUIP_PANEL_EIDOLON_CLICK = "equip_eidolon_clickItem";

    // 改名成功
	public const string MODIFY_PLAYER_NAME = "modify_player_name";

	//vip等级提升
	public const string VIP_LV_UPGRADE = "vip_lv_upgrade";

	/// <summary>
	/// The constant name is PascalCase, unlike the upper-case names of every other constant, while
	/// its value is snake_case.
	/// </summary>
	public const string AddMainTaskInfo = "add_main_task_info";

	/// <summary>
	/// The value is the short "canfresh", not a spelled-out form of the name.
	/// </summary>
	public const string CAN_REFRESH_EQUIP_PANEL = "canfresh";
	//装备面板上装备发生变化
	public const string EQUIP_PANEL_EQUIP_CHANGE = "Equipment_panel_equipment_change";
	//拖动战斗地图事件（providerManager统一管理）
	public const string DRAG_BATTLE_CAMERA = "drag_battle_camera";

	// 刷新离线领取按钮UI
	public const string REFRESH_OFFLINE_BTN = "refresh_offline_btn";
	//公会财富改变
	public const string GUILD_WEALTH_CHANGE = "Guild_wealth_change";

	public const string CLOSE_RUNE_PANELS = "close_rune_panels";

	// 刷新称号颜色 foreverName标题类型
	public const string SET_TITLE_TYPE = "set_title_type";

	// 刷新称号颜色 设置情侣称号的情侣名字中文编码
	public const string SET_COUPLE_NAME = "set_couple_name";

	// 刷新称号颜色 Honorableutility.cs 情侣称号
	public const string REFRESH_MARRIED_TASK = "refresh_married_task";

	//梦魔小红点
	public const string REFRESH_NIGHTMARE_COUNT = "refresh_nightnare_count";
	//世界刷新福利按钮激活效果
	public const string REFRESH_FB_BTN_ACTIVE = "refresh_fb_btn_active";
	//拖动占领土地结束
	public const string DRAG_GUILD_LAND_OCCUPY_END = "drag_guild_land_occupy_end";
	// 始祖精灵可召唤
	public const string EIDOLON_CAN_SUMMON = "eidolon_can_summon";

	//战斗结束
	public const string BATTLE_PAUSE_OR_CONTINUE = "battle_pause_or_continue";

	/// <summary>
	/// Separate from BATTLE_PAUSE_OR_CONTINUE above; a listener for one does not receive the other.
	/// </summary>
	public const string BATTLE_CONTINUE = "battle_continue";

	public const string BATTLE_END_CLOSE = "battle_end_close";

	//进入主界面
	public const string BASE_PANEL_ONRESUME = "base_panel_onResume";

	//刷新我方队伍位置
	public const string GUILD_WAR_MY_TEAM_REPOSITION = "guild_war_my_team_reposition";


	//好友的新聊天标记
	public const string FRIEND_CHAT_TIP = "friend_chat_tip";
}
