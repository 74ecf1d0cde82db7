/*
 * Loads guild rules from GlobalConfig once, in the constructor, and exposes them through read-only
 * properties. Six fields carry nonzero initializers that are passed as the fallback argument of
 * GetGameIntByKey. The creation cost passes its own field, which is 0, and the remaining ints pass
 * 0 directly. The two arrays come from GetGameIntArrayByKey with no fallback. Nothing is read
 * again afterwards, so a config change needs a new instance.
 */
using UnityEngine;
 
namespace Base
{
	public class GuildConfig
	{ 
		/// <summary>
		/// No initializer, so the fallback passed for it is 0.
		/// </summary>
		protected int mGuildCreateCostNum;
		/// <summary>
		/// Fallback of 100 for the applicant list limit.
		/// </summary>
		protected int mApplicantListMaxCount = 100;
		/// <summary>
		/// Fallback bounds for guild name length: 3 and 7.
		/// </summary>
		protected int mGuildNameMinLength = 3;
		protected int mGuildNameMaxLength = 7;
		
		/// <summary>
		/// Fallbacks for log length (100) and announcement length (50).
		/// </summary>
		protected int mGuildLogContentMaxCount = 100;
		protected int mGuildAnnounceContentMaxCount = 50;
		
		/// <summary>
		/// Fallback of 20 for the level needed to join a guild.
		/// </summary>
		protected int mBaseLevelOfEnterGuild  = 20;

        /// <summary>
        /// Filled from societyShopInfoRefreshHours; its length and contents depend only on the
        /// config.
        /// </summary>
        protected int[] mArrGuildShopRefreshTime;
		/// <summary>
		/// Filled from devoteOfRefreshSocietyStore; nothing here checks that its length matches the
		/// refresh-time array.
		/// </summary>
		protected int[] mArrGuildShopRefreshNeedDonateNum;
		protected int mGuildLockDemonNeedPlayerNum;//骚扰封印的开启人数条件
		protected int mChatSpaceTime;//世界聊天的间隔（单位：秒）

		//公会建筑开启时需要的公会等级
		protected int mGuildDonateOpenLv;//施工
		protected int mGuildShopOpenLv;//商店
		protected int mGuildWorshipIncentiveOpenLv;//祭祀
		protected int mGuildRainbowOpenLv;//彩虹果
		protected int mGuildDarkHitOpenLv;//骚扰
		protected int mGuildLockDemonOpenLv;//封印
		//公会BOSS的开启最低公会等级
		protected int mGuildBossOpenLv;
		protected int mGuildBossOpenBeginHour;//开启时间
		protected int mGuildBossOpenEndHour;//关闭时间
		protected int mGuildBossCanOpenCounts;//每天可打败共几次
		protected int mGuildBossContinueMins;//每次战斗共进行几分钟
		//公会战的开启最低公会等级
		protected int mGuildFightOpenLv;
		/// <summary>
		/// Filled from keys named societyBattleSignBeginDayOfWeek, societyBattleSignEndDayOfWeek
		/// and societyBattleDayOfWeek; the values are stored as given.
		/// </summary>
		protected int mGuildFightSignUpBeginTime;
		protected int mGuildFightSignUpEndTime;
		protected int mGuildFightTime;
		/// <summary>
		/// Battle start and end hours from societyBattleBeginHour and societyBattleEndHour, with 0
		/// as the fallback.
		/// </summary>
		protected int mGuildFightBeginHour;
		protected int mGuildFightEndHour;
		protected int mGuildFightAttackMaxCount;//每天能发起的次数
		protected int mGuildFightCityNum;//公会战的城池
		protected int mGuildFightCityInitialBadgeNum;//每座城池初始徽章数
		protected int mGuildFightCityMaxDefencePlayerNum;//每座城池的防守人数
		
		/// <summary>
		/// Each read is independent of the others, so their order has no effect. Every value is
		/// fixed once the constructor returns.
		/// </summary>
		public GuildConfig()
		{
			GlobalConfig globalConfig = GlobalConfig.GetInstance();
			// The first seven reads pass the field's current value as the fallback, which is how
			// the initializers above take effect.
			mGuildCreateCostNum = globalConfig.GetGameIntByKey("costMoneyOfCreateSociety", mGuildCreateCostNum);
			mApplicantListMaxCount = globalConfig.GetGameIntByKey("applicantListMaxCount", mApplicantListMaxCount);
			mGuildNameMinLength = globalConfig.GetGameIntByKey("societyNameMinLength", mGuildNameMinLength);
			mGuildNameMaxLength = globalConfig.GetGameIntByKey("societyNameMaxLength", mGuildNameMaxLength);
			mGuildLogContentMaxCount = globalConfig.GetGameIntByKey("societyLogContentMaxCount", mGuildLogContentMaxCount);
			mGuildAnnounceContentMaxCount = globalConfig.GetGameIntByKey("societyAnnounceContentMaxCount", mGuildAnnounceContentMaxCount);
			mBaseLevelOfEnterGuild = globalConfig.GetGameIntByKey("baseLevelOfEnterSociety", mBaseLevelOfEnterGuild);
            mArrGuildShopRefreshTime = globalConfig.GetGameIntArrayByKey("societyShopInfoRefreshHours");
			mArrGuildShopRefreshNeedDonateNum = globalConfig.GetGameIntArrayByKey("devoteOfRefreshSocietyStore");
			// From here on every int read passes 0 as its fallback.
			mGuildLockDemonNeedPlayerNum = globalConfig.GetGameIntByKey("societySealNeedPlayerNum", 0);
			mChatSpaceTime = globalConfig.GetGameIntByKey("chatSpaceTime", 0);
			mGuildDonateOpenLv = globalConfig.GetGameIntByKey("societyBuildingDevoteOpenLevel", 0);
			mGuildShopOpenLv = globalConfig.GetGameIntByKey("societyBuildingShopOpenLevel", 0);
			mGuildFightOpenLv = globalConfig.GetGameIntByKey("societyBuildingBattleOpenLevel", 0);
			mGuildWorshipIncentiveOpenLv = globalConfig.GetGameIntByKey("societyBuildingWorshipEncourageOpenLevel", 0);
			mGuildRainbowOpenLv = globalConfig.GetGameIntByKey("societyBuildingRainbowFruitOpenLevel", 0);
			mGuildDarkHitOpenLv = globalConfig.GetGameIntByKey("societyBuildingDarkInvasionOpenLevel", 0);
			mGuildLockDemonOpenLv = globalConfig.GetGameIntByKey("societyBuildingSealOpenLevel", 0);
			mGuildBossOpenLv = globalConfig.GetGameIntByKey("societyBuildingBossOpenLevel", 0);
			mGuildBossOpenBeginHour = globalConfig.GetGameIntByKey("societyBossBeginHour", 0);
			mGuildBossOpenEndHour = globalConfig.GetGameIntByKey("societyBossEndHour", 0);
			mGuildBossCanOpenCounts = globalConfig.GetGameIntByKey("societyBossBattleMaxCount", 0);
			mGuildBossContinueMins = globalConfig.GetGameIntByKey("societyBossBattleContinueTime", 0);
			mGuildFightSignUpBeginTime = globalConfig.GetGameIntByKey("societyBattleSignBeginDayOfWeek", 0);
			mGuildFightSignUpEndTime = globalConfig.GetGameIntByKey("societyBattleSignEndDayOfWeek", 0);
			mGuildFightTime = globalConfig.GetGameIntByKey("societyBattleDayOfWeek", 0);
			mGuildFightBeginHour = globalConfig.GetGameIntByKey("societyBattleBeginHour", 0);
			mGuildFightEndHour = globalConfig.GetGameIntByKey("societyBattleEndHour", 0);
			mGuildFightAttackMaxCount = globalConfig.GetGameIntByKey("societyBattleMaxCount", 0);
			mGuildFightCityNum = globalConfig.GetGameIntByKey("societyBattleCityCount", 0);
			mGuildFightCityInitialBadgeNum = globalConfig.GetGameIntByKey("societyBattleCityBadageCount", 0);
			mGuildFightCityMaxDefencePlayerNum = globalConfig.GetGameIntByKey("societyBattleCityDefendPlayerMaxCount", 0);
		}
		
		/// <summary>
		/// The price of creating a guild, as read from costMoneyOfCreateSociety.
		/// </summary>
		public int guildCreateCostNum
		{
			get{return mGuildCreateCostNum;}
		}
		
		public int applicantListMaxCount
		{
			get{return mApplicantListMaxCount;}
		}
		
		public int guildNameMinLength
		{
			get{return mGuildNameMinLength;}
		}
		
		public int guildNameMaxLength
		{
			get{return mGuildNameMaxLength;}
		}
		
		public int guildLogContentMaxCount
		{
			get{return mGuildLogContentMaxCount;}
		}
		
		public int guildAnnounceContentMaxCount
		{
			get{return mGuildAnnounceContentMaxCount;}
		}
		
		public int baseLevelOfEnterGuild
		{
			get{return mBaseLevelOfEnterGuild;}
		}
        
        /// <summary>
        /// Returns the stored array itself, so a caller that writes into it changes the values
        /// every later reader sees.
        /// </summary>
        public int[] guildShopRefreshTime
        {
            get
            {
                return mArrGuildShopRefreshTime;
            }
        }
        
		/// <summary>
		/// Same array-sharing rule as guildShopRefreshTime.
		/// </summary>
		public int[] guildShopRefreshNeedDonateNum
		{
			get{return mArrGuildShopRefreshNeedDonateNum;}
		}
		
		public int guildLockDemonNeedPlayerNum
		{
			get{return mGuildLockDemonNeedPlayerNum;}
		}

		public int guildChatSpaceTime
		{
			get{return mChatSpaceTime;}
		}
	
		public int guildDonateOpenLv
		{
			get{return mGuildDonateOpenLv;}
		}
		
		public int guildShopOpenLv
		{
			get{return mGuildShopOpenLv;}
		}
		
		/// <summary>
		/// The battle open level comes from societyBuildingBattleOpenLevel, read alongside the
		/// building open levels.
		/// </summary>
		public int guildFightOpenLv
		{
			get{return mGuildFightOpenLv;}
		}
		
		public int guildWorshipIncentiveOpenLv
		{
			get{return mGuildWorshipIncentiveOpenLv;}
		}

		public int guildRainbowOpenLv
		{
			get{return mGuildRainbowOpenLv;}
		}
		
		public int guildDarkHitOpenLv
		{
			get{return mGuildDarkHitOpenLv;}
		}
		
		public int guildLockDemonOpenLv
		{
			get{return mGuildLockDemonOpenLv;}
		}
		
		public int guildBossOpenLv
		{
			get{return mGuildBossOpenLv;}
		}
		
		public int guildBossOpenBeginHour
		{
			get{return mGuildBossOpenBeginHour;}
		}
		
		public int guildBossOpenEndHour
		{
			get{return mGuildBossOpenEndHour;}
		}

		public int guildBossCanOpenCounts
		{
			get{return mGuildBossCanOpenCounts;}
		}
		
		/// <summary>
		/// Returns mGuildBossContinueMins, read from societyBossBattleContinueTime.
		/// </summary>
		public int guildBossContinuesMins
		{
			get{return mGuildBossContinueMins;}
		}
		
		/// <summary>
		/// The begin and end values of the sign-up window, returned as stored.
		/// </summary>
		public int guildFightSignUpBeginTime
		{
			get{return mGuildFightSignUpBeginTime;}
		}
		
		public int guildFightSignUpEndTime
		{
			get{return mGuildFightSignUpEndTime;}
		}

		public int guildFightTime
		{
			get{return mGuildFightTime;}
		}
		
		public int guildFightBeginHour
		{
			get{return mGuildFightBeginHour;}
		}
		
		public int guildFightEndHour
		{
			get{return mGuildFightEndHour;}
		}
		
		public int guildFightAttackMaxCount
		{
			get{return mGuildFightAttackMaxCount;}
		}
		
		
		public int guildFightCityNum
		{
			get{return mGuildFightCityNum;}
		}
		
		public int guildFightCityInitialBadgeNum
		{
			get{return mGuildFightCityInitialBadgeNum;}
		}
		
		
		/// <summary>
		/// Read from societyBattleCityDefendPlayerMaxCount.
		/// </summary>
		public int guildFightCityMaxDefencePlayerNum
		{
			get{return mGuildFightCityMaxDefencePlayerNum;}
		}
	}
}
