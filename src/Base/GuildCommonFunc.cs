/*
 * Shared helpers for the guild screens, kept as static methods plus a lazily created singleton
 * that holds two fixed frame-index orders. The methods build display text from language keys:
 * relative "N ago" times, duty names, nature titles, star strings and colour tags. They also
 * compare the guild level against configured unlock levels, route item ids to item types, and read
 * int values or arrays from JSON or the global config. The remaining helpers sort eidolons, drive
 * endless-list item reuse, enter battle scenes and show weak tips for error codes. None of the
 * static helpers depend on each other's state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Text;
using Msg.GuildMsg;


namespace Base
{
    /// <summary>
    /// 公会常用的通用方法
    /// </summary>
    public class GuildCommonFunc
    {
        /// <summary>
        /// Created on the first GetInstance call and never reset here.
        /// </summary>
        private static GuildCommonFunc mInstance;

        /// <summary>
        /// Two fixed orderings of the six slots 0–5, exposed through rightFrameIndex and
        /// leftFrameIndex; each is the other with every pair of entries swapped.
        /// </summary>
        int[] mRightFrameIndex;
        int[] mLeftFrameIndex;

        private GuildCommonFunc()
        {
            mRightFrameIndex = new int[] { 0, 3, 1, 4, 2, 5 };
            mLeftFrameIndex = new int[] { 3, 0, 4, 1, 5, 2 };
        }

        public static GuildCommonFunc GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new GuildCommonFunc();
            }
            return mInstance;
        }

        public int[] rightFrameIndex
        {
            get { return mRightFrameIndex; }
        }

        public int[] leftFrameIndex
        {
            get { return mLeftFrameIndex; }
        }


        /// <summary>
        /// Appends one "xx|" per full star, then one "sxx|" per second-kind star; e.g. num 2, snum
        /// 1 gives "xx|xx|sxx|", and zero or negative counts add nothing.
        /// </summary>
        public static string GetStarString(int num, int snum = 0)
        {
            StringBuilder stb = new StringBuilder();
            for (int i = 0; i < num; i++)
            {
                stb.Append("xx|");
            }
            for (int j = 0; j < snum; j++)
            {
                stb.Append("sxx|");
            }

            return stb.ToString();
        }

        /// <summary>
        /// 根据时间戳 获取最终显示时间描述，例如 12秒前
        /// </summary>
        /// <param name="label"></param> 文本对象
        /// <param name="createAt"></param> 时间戳
        public static void SetTimeLabelFromCreateAt(UILabel label, long createAt)
        {
            // The age is the current game time minus the creation stamp, cast to int, so a stamp
            // in the future gives a negative age.
            int sencond = (int) (GameManager.GetInstance().GetCurrentTime() - createAt);
            KeyValuePair<string, int> stringInt = GetLanguageKeyFromSecond(sencond);
            // The language text is used as a format string whose {0} receives the number chosen by
            // GetLanguageKeyFromSecond.
            label.text = string.Format(LanguageManager.GetInstance().GetText(stringInt.Key), stringInt.Value.ToString());
        }

        public static JsonValue ReadConfig(string configFileName)
        {
            // Callers receive only the "root" node of the loaded JSON config, not the whole
            // document.
            return BJUtility.LoadJsonConfig(configFileName).Get("root");

        }

        /// <summary>
        /// 根据传入的秒数 获取对应语言北关的key值和替换为
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static KeyValuePair<string, int> GetLanguageKeyFromSecond(int time)
        {
            // Starts from the day case, so any age over 86400 keeps this key and the whole number
            // of days.
            string languageKey = GuildLanguageString.GetInstance().guild_day_ago;
            int val = (int) (time/86400f);

            // The thresholds are checked from smallest up and each ends up truncated: 59 gives 59
            // seconds, 60 gives 1 minute, 3600 gives 60 minutes, 3601 gives 1 hour, 86400 gives 24
            // hours and 90000 gives 1 day; a negative age falls into the seconds branch unchanged.
            if (time < 60)
            {
                languageKey = GuildLanguageString.GetInstance().guild_second_ago;
                val = time;
            }
            else if (time <= 3600)
            {
                languageKey = GuildLanguageString.GetInstance().guild_minute_ago;
                val = (int) (time/60f);
            }
            else if (time <= 86400)
            {
                languageKey = GuildLanguageString.GetInstance().guild_hour_ago;
                val = (int) (time/3600f);
            }

            return new KeyValuePair<string, int>(languageKey, val);
        }
        
        /// <summary>
        /// 通过Key获得替换一个参数的字符串
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string GetTextFromKeyArgs(string strKey, string args)
        {
            // The looked-up text must contain a {0} placeholder for args to appear.
            return string.Format(LanguageManager.GetInstance().GetText(strKey), args);
        }


        // 通过key值获取对应语言的字符串
        public static string GetLanguageString(string strKey)
        {
            return LanguageManager.GetInstance().GetText(strKey);
        }

        /// <summary>
        /// 把时间戳转为时间对象
        /// </summary>
        /// <param name="unixtime"></param>
        /// <returns></returns>
        public static DateTime UnixTimeToDateTime(long unixtime)
        {
            // 使用C#自带的时间类计算时间，DateTime(1970,1,1)代表UTC时间，添加的值是秒数
            return new DateTime(1970, 1, 1).AddSeconds(unixtime).ToLocalTime();
        }


        /// <summary>
        /// 通过职位数值获得职位名
        /// </summary>
        /// <param name="duty"></param>
        /// <returns></returns>
        public static string GetDutyStringFromDuty(GuildDuty duty)
        {
            string dutyStr = string.Empty;
            // Only president and vice president get their own text; every other duty value,
            // including unknown ones, maps to the member text.
            if (duty == GuildDuty.GUILD_DUTY_PRESIDENT)
            {
                dutyStr = LanguageManager.GetInstance().GetText(GuildLanguageString.GetInstance().guild_duty_president);
            }
            else if (duty == GuildDuty.GUILD_DUTY_VICEPRESIDENT)
            {
                dutyStr = LanguageManager.GetInstance().GetText(GuildLanguageString.GetInstance().guild_duty_vicepresident);
            }
            else
            {
                dutyStr = LanguageManager.GetInstance().GetText(GuildLanguageString.GetInstance().guild_duty_member);
            }
            return dutyStr;
        }


        /// <summary>
        /// 通过语言包Key唤起提示语
        /// </summary>
        /// <param name="key"></param>
        public static void CreateWeakTipFromKey(string key)
        {
            WeakTipController.Create(GetLanguageString(key), true);
        }


        /// <summary>
        /// 根据Nature异能Id获取语言Key
        /// </summary>
        /// <returns></returns>
        public static string GetNatureKeyFromNatureType(NatureType type)
        {
            string natureTitle = string.Empty;
            // An enum value with no branch here returns an empty string.
            if (type == NatureType.nature_none)
            {
                natureTitle = FakeMagicianLanguageString.GetInstance().fakemagician_title_alldepartment;
            }
            else if (type == NatureType.nature_bare)
            {
                natureTitle = FakeMagicianLanguageString.GetInstance().fakemagician_title_lightdepartment;
            }
            else if (type == NatureType.nature_dark)
            {
                natureTitle = FakeMagicianLanguageString.GetInstance().fakemagician_title_darkdepartment;
            }
            else if (type == NatureType.nature_fire)
            {
                natureTitle = FakeMagicianLanguageString.GetInstance().fakemagician_title_firedepartment;
            }
            else if (type == NatureType.nature_water)
            {
                natureTitle = FakeMagicianLanguageString.GetInstance().fakemagician_title_waterdepartment;
            }
            else if (type == NatureType.nature_wood)
            {
                natureTitle = FakeMagicianLanguageString.GetInstance().fakemagician_title_wooddepartment;
            }
            return natureTitle;
        }


        /// <summary>
        /// 通过活动标题判断对应活动是否开放,返回活动开放等级，若不作处理，则返回0
        /// </summary>
        /// <returns></returns> 
        /// <returns></returns> 0：开放  >0: 开放的等级
        public static int IsActivityOpened(string activityKey)
        {
            // The current guild level is read from the guild manager on every call.
            int curLv = GuildManager.GetInstance().GetGuildInfo().GetGuildLevel();
            // Starts at Int32.MaxValue, so a key that matches none of the branches returns
            // Int32.MaxValue instead of 0.
            int openLv = Int32.MaxValue;
            // 祈福 
            if (activityKey.Equals(GuildLanguageString.GetInstance().guild_title_worshipincentive))
            {
                openLv = GuildManager.GetInstance().GetGuildConfig().guildWorshipIncentiveOpenLv;
            }
            // 彩虹果 
            else if (activityKey.Equals(GuildLanguageString.GetInstance().guild_title_rainbowfruit))
            {
                openLv = GuildManager.GetInstance().GetGuildConfig().guildRainbowOpenLv;
            }
            // 暗之击 
            else if (activityKey.Equals(GuildLanguageString.GetInstance().guild_title_darkhit))
            {
                openLv = GuildManager.GetInstance().GetGuildConfig().guildDarkHitOpenLv;
            }
            // 封印恶魔王 
            else if (activityKey.Equals(GuildLanguageString.GetInstance().guild_title_lockdemon))
            {
                openLv = GuildManager.GetInstance().GetGuildConfig().guildLockDemonOpenLv;
            }
            // 公会BOSS 
            else if (activityKey.Equals(GuildLanguageString.GetInstance().guild_title_guildboss))
            {
                openLv = GuildManager.GetInstance().GetGuildConfig().guildBossOpenLv;
            }
            // Returns 0 once the guild level reaches the unlock level, otherwise the level still
            // required; e.g. unlock 5 and guild level 3 gives 5, guild level 5 gives 0.
            return openLv > curLv ? openLv : 0;
        }


        /// <summary>
        /// 传入一段BBCode，返回去除BBCode的文本
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetUnBBCodeString(string str)
        {
            string resStr = str;
            // The first group matches bracket tags of one to eight characters drawn from hex
            // digits, '-', '/', s, i, u, r and l, such as "[ff0000]", "[-]", "[c]" and "[/c]"; the
            // second matches "[url=...]" with an alphanumeric value.
            Regex r = new Regex(@"(\[[0-9a-fA-F\-/siurl]{1,8}\])|(\[url=[a-zA-Z0-9]{0,}\])");
            // Matches are taken from the original string, and each Replace removes every
            // occurrence of that tag at once; e.g. "[c][ff0000]Hi[-][/c]" becomes "Hi".
            foreach (Match v in r.Matches(str))
            {
                resStr = resStr.Replace(v.Value, string.Empty);
            }
            return resStr;
        }

        /// <summary>
        /// 服务器开启不通模块所需要的等级不同，客户端判断模块是否可开起的公共方法
        /// </summary>
        /// <param name="limitlv"></param> 所需开启等级
        /// <param name="isShowTip"></param> 是否弹出提示
        /// <returns></returns> true：可开启  false：服务器未开启
        public static bool JudgeWhetherCanOpenModule(int limitlv, bool isShowTip = true)
        {
            int curLv = GuildManager.GetInstance().GetGuildInfo().GetGuildLevel();
            // A required level equal to the guild level counts as open.
            if (limitlv <= curLv)
            {
                return true;
            }
            else
            {
                if (isShowTip)
                {
                    // The tip text receives the required level as {0} and the current guild level
                    // as {1}.
                    WeakTipController.Create(
                        string.Format(GetLanguageString(GuildLanguageString.GetInstance().guild_tip_module_not_open),
                            limitlv, curLv), true);
                }
                return false;
            }
        }


        /// <summary>
        /// 根据Endless List 实际数量与实际UI数量变化，执行不同的代理
        /// </summary>
        /// <param name="actualNum"></param>实际数量
        /// <param name="listNum"></param>EndLess List的数量
        /// <param name="onAdd"></param>新增
        /// <param name="onRefresh"></param>刷新
        /// <param name="onUnused"></param>未使用的Item
        public static void ItemReusedFunc(int actualNum, int listNum, Action<int> onAdd, Action<int> onRefresh,
            Action<int> onUnused)
        {
            // Indexes already backed by list items are refreshed and the rest are added; e.g.
            // actualNum 5 and listNum 3 refreshes 0–2 and adds 3 and 4.
            for (int i = 0; i < actualNum; i++)
            {
                if (listNum - 1 < i)
                {
                    onAdd.Invoke(i);
                }
                else
                {
                    onRefresh.Invoke(i);
                }
            }

            // Leftover list items past the data count are handed to onUnused; e.g. actualNum 2 and
            // listNum 4 passes 2 and 3. Nothing runs here when actualNum is at least listNum.
            for (int i = actualNum; i < listNum; i++)
            {
                onUnused.Invoke(i);
            }
        }


        /// <summary>
        /// 进入对应 战斗
        /// </summary>
        /// <param name="jsonValue">战斗信息</param>
        /// <param name="battleType">战斗类型</param>
        public static void EnterBattleScene(JsonValue jsonValue, TBBattleType battleType, JsonValue preUiPath = null)
        {
            // The return navigation path is stored before the battle starts, and only when one is
            // given and not JSON null.
            if (preUiPath != null && !preUiPath.IsNull())
            {
                ReductionManager.GetInstance().SetReductNaviPath(preUiPath);
            }
            JsonValue battleParam = jsonValue.Get("battleParam");
            // battleParam is wrapped before the scene name is chosen and the scene is built from
            // it.
            BaseBattleSceneHandler.Wrap(battleParam);
            string sceneName = BattleSceneFactory.GetSceneName(battleType, battleParam);
            BattlePlayerScene scene = new BattlePlayerScene(battleParam, sceneName);
            scene.Init();
            // The current scene is read before LoadScene replaces it, so the battle scene records
            // the scene being left.
            scene.SetLastScene(HTSceneManager.GetInstance().GetCurrentScene());
            HTSceneManager.GetInstance().LoadScene(scene);
        }


        /// <summary>
        /// 统一gamedata中对应货币的ItemId与项目中货币的IIDType
        /// </summary>
        public static ItemIdType GetItemTypeFromId(int itemId)
        {
            ItemIdType idType = ItemIdType.None;
            // The ranges are inclusive and do not overlap, so at most one branch can match; an id
            // outside all of them returns ItemIdType.None.
            if (itemId == 1001 || itemId == 1002 || itemId == 1003)
            {
                idType = ItemIdType.Currency;
            }
            else if (itemId >= 70000 && itemId <= 70999)
            {
                idType = ItemIdType.Eidolon;
            }
            else if (itemId >= 800001 && itemId <= 809999)
            {
                idType = ItemIdType.Equipment;
            }
            else if (itemId >= 3011 && itemId <= 3019)
            {
                idType = ItemIdType.ExpPotion;
            }
            else if (itemId >= 3041 && itemId <= 3049)
            {
                idType = ItemIdType.PpPotion;
            }
            else if ((itemId >= 3301 && itemId <= 3399) || itemId == 3105)
            {
                idType = ItemIdType.HonorItem;
            }
            return idType;

        }

        /// <summary>
        /// 获取EquipId装备的基础属性,子类接口可复用
        /// </summary>
        /// <param name="eqiupId"></param>
        /// <param name="step"> 强化等级 </param>
        /// <returns></returns>
        public static List<KeyValuePair<string, string>> GetEquipBasicProp(int equipId, int step =0)
        {
            EquipmentBLL bll = new EquipmentBLL();
            Dictionary<string, string> basicProp = bll.GetBasicProp(equipId);
            // With no basic properties for this id, the caller gets null rather than an empty
            // list.
            if (basicProp == null)
            {
                return null;
            }
            List<KeyValuePair<string, string>> basicPropList = new List<KeyValuePair<string, string>>();
            foreach (string propKey in basicProp.Keys)
            {
                // Each property key is turned into the language key "battle_prop_" + key for its
                // display name, and the raw value is kept as text; the list follows the
                // dictionary's enumeration order.
                basicPropList.Add(new KeyValuePair<string, string>(LanguageManager.GetInstance().GetText("battle_prop_"+propKey),basicProp[propKey]));
            }
            return basicPropList;
        }


        /// <summary>
        /// 通过color修改字符str
        /// </summary>
        /// <param name="content"></param>
        /// <param name="color"></param>
        /// <param name="hasColor"></param>
        /// <returns></returns>
        public static string GetColorString(string content, string color ,bool hasColor = true)
        {
            if (hasColor)
            {
              // E.g. content "Hi" and color "ffffff" give "[c][ffffff]Hi[-][/c]", which
              // GetUnBBCodeString strips back to "Hi".
              return  "[c][" + color + "]" + content + "[-][/c]" ;
            }
            else
            {
                return content;
            }
        }


        /// <summary>
        /// 精灵是否达到了能力最高
        /// </summary>
        /// <param name="eidolonInfo"></param>
        /// <returns></returns>
        public static bool IsEidolonMaxLvAndExp(EidolonInfo eidolonInfo)
        {
            int level = eidolonInfo.GetLevel();
            // Reaching the global maximum level counts as maxed regardless of experience.
            if (level == GlobalConfig.GetInstance().GetEidolonMaxLevel())
            {
                return true;
            }
            // An eidolon capped at the hero's level counts as maxed once its experience is within
            // one point of the next level's requirement; e.g. a requirement of 500 makes 499
            // enough.
            if (level == HeroManager.GetInstance().GetLevel())
            {
                if (eidolonInfo.GetExp() >= EidolonManager.GetInstance().GetEidolonLevelExpMapByKey(eidolonInfo.GetQuality(),level+1).GetExp() -1) 
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 获取制定Key值的Json数组转化为int[] ，或直接从【GlobalConfig文本】中读取
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static int[] GetIntArrayFromJson(string key, JsonValue data = null)
        {
            JsonValue valueJson = null;
            // A missing or JSON-null data object selects the global config value, which is parsed
            // from its text form.
            if (data == null || data.IsNull())
            {
                valueJson = JsonUtility.ToObjectFromJS(GlobalConfig.GetInstance().GetGameValueByKey(key));
            }
            else
            {
                valueJson = data.Get(key);
            }
            // A null result from either source gives null, not an empty array.
            if (valueJson == null)
            {
                return null;
            }

            // Each element is read as an int in order; e.g. [3,5,8] becomes {3,5,8}.
            int len = valueJson.GetLength();
            int[] intArray = new int[len];
            for (int i = 0; i < len; i++)
            {
                intArray[i] = valueJson.Get(i).GetInt();
            }
            return intArray;
        }


        /// <summary>
        /// 获取指定Key的数值转换为int型，或从文本【GlobalConfig.txt】中读取
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int GetIntFromJson(string key, JsonValue data = null)
        {
            int value = 0;
            // Unlike GetIntArrayFromJson, only a null reference selects the global config; text
            // that does not parse leaves the value at 0.
            if (data == null)
            {
                Int32.TryParse(GlobalConfig.GetInstance().GetGameValueByKey(key), out value);
            }
            else
            {
                value = data.Get(key).GetInt();
            }
            return value;
        }

        /// <summary>
        /// 获取数据中等于或大于制定Index的数值
        /// </summary>
        /// <param name="index"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int GetEqualOrMaxValue(int index, int[] data)
        {
            // Indexes in range return their element, and any other index, negative or too large,
            // returns the last one; e.g. with {10,20,30}, index 1 gives 20 and both 5 and -1 give
            // 30.
            if (index >= 0 && index < data.Length)
            {
                 return data[index];
            }
            return data[data.Length - 1];
        }


        /// <summary>
        /// 从一个有序的数列数组中获取当前数的后/前一个数值，若越界则返回当前数，若没找到返回当前数
        /// </summary>
        /// <param name="curData"></param>
        /// <param name="sequenceData"></param>
        /// <param name="isNext"></param>
        /// <returns></returns>
        public static int GetNextValeFromSequence(int curData, int[] sequenceData, bool isNext = true)
        {
            if (sequenceData == null)
            {
                return curData;
            }
            int index = -1;
            // A linear search in which the first match wins if a value appears more than once.
            for (int i = 0; i < sequenceData.Length; i++)
            {
                if (sequenceData[i] == curData)
                {
                    index = i;
                    break;
                }
            }
            // A value that is not in the sequence is returned unchanged.
            if (index == -1)
            {
                return curData;
            }
            int val = isNext ? 1 : -1;
            // Adding the length before the modulo makes the step wrap at both ends; e.g. with
            // {1,2,3}, the value after 3 is 1 and the value before 1 is 3.
            index = (index + val + sequenceData.Length)%(sequenceData.Length);
            return sequenceData[index];
        }


        /// <summary>
        /// 获取剩余时间
        /// </summary>
        /// <param name="targetTime"> 目标时间</param>
        /// <returns></returns>
        public static int GetRemainTime(int targetTime)
        {
            // The result becomes negative once the target time has passed.
            return targetTime - (int) GameManager.GetInstance().GetCurrentTime();
        }


        /// <summary>
        /// 通过异能Id获取对应Sprite
        /// </summary>
        /// <param name="natureId"></param>
        /// <returns></returns>
        public static string GetNatureSpriteNameFromNatureId(int natureId)
        {
            // Enum.GetName returns null when no NatureType member has this value.
            return (Enum.GetName(typeof(NatureType), natureId));
        }

        /// <summary>
        /// gamedata可以配置不同的2－7.参照BI通知，将day转换为1－6
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public static int ConventDay(int day)
        {
            // Shifts the day down by one and sends 1 to 7; e.g. 2 gives 1, 7 gives 6 and 1 gives
            // 7.
            int val = day - 1;
            if (val == 0)
            {
                val = 7;
            }
            return val;
        }


        /// <summary>
        /// 通过Info获取对应的Config
        /// </summary>
        /// <param name="eidolonInfo"></param>
        /// <returns></returns>
        public static EidolonConfig GetEidolonConfigFromInfo(EidolonInfo eidolonInfo)
        {
            return EidolonManager.GetInstance().GetEidolonConfig(eidolonInfo.GetEidolonID());
        }


        /// <summary>
        /// 按星级和等级排序
        /// </summary>
        /// <param name="info1"></param>
        /// <param name="info2"></param>
        /// <returns></returns>
        public static int SortEidolonByStarLv(EidolonInfo info1, EidolonInfo info2)
        {
            // A Comparison for List.Sort: a negative result places info1 first, so higher star
            // comes first, then higher level, and full ties return 0.
            if (info1.GetStar() > info2.GetStar())
            {
                return -1;
            }
            if (info1.GetStar() < info2.GetStar())
            {
                return 1;
            }
            if (info1.GetLevel() > info2.GetLevel())
            {
                return -1;
            }
            if (info1.GetLevel() < info2.GetLevel())
            {
                return 1;
            }

            return 0;
        }

        
        /// <summary>
        /// 精灵排序方法,根据精灵排序类型14排序
        /// </summary>
        public static EmbattleItemsSortComparer SortEdiolonList(EmbattleSortType type,JsonValue json =null)
        {
            // Each call creates a new comparer configured with the sort type and optional JSON.
            return new EmbattleItemsSortComparer(type,json);
        }

        /// <summary>
        /// 精灵列表 根据等级-星级-属性值 排序的方式
        /// </summary>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        public static int SortEidolonByLvStarNatureExp(EidolonInfo obj1, EidolonInfo obj2)
        {
            // Orders by level, then star, then the nature value from the eidolon config, then
            // experience, each descending; the config is looked up again for each comparison that
            // reaches the nature step.
            if (obj1.GetLevel() > obj2.GetLevel())
            {
                return -1;
            }
            if (obj1.GetLevel() < obj2.GetLevel())
            {
                return 1;
            }
            if (obj1.GetStar() > obj2.GetStar())
            {
                return -1;
            }
            if (obj1.GetStar() < obj2.GetStar())
            {
                return 1;
            }
            if (GetEidolonConfigFromInfo(obj1).GetNature() > GetEidolonConfigFromInfo(obj2).GetNature())
            {
                return -1;
            }
            if (GetEidolonConfigFromInfo(obj1).GetNature() < GetEidolonConfigFromInfo(obj2).GetNature())
            {
                return 1;
            }
            if (obj1.GetExp() > obj2.GetExp())
            {
                return -1;
            }
            if (obj1.GetExp() < obj2.GetExp())
            {
                return 1;
            }
            return 0;
        }
        
        
        public static void GlobalErrorWeakTip(JsonValue jsonValue,string defaultTip ="",bool isDefaultTipIsKey = false)
        {
                // The status code is read from the "sc" field, which must be present in the
                // response.
                int sc = jsonValue.Get("sc").GetInt();
            switch (sc)
            {
                // Code -10 always shows the shared tip key and ignores defaultTip.
                case -10:
                        CreateWeakTipFromKey("global_error_-10");  
                    break;
                default:
                    // Any other code shows defaultTip, either looked up as a language key or shown
                    // as literal text, depending on isDefaultTipIsKey.
                    if (isDefaultTipIsKey)
                    {
                        CreateWeakTipFromKey(defaultTip);
                    }
                    else
                    {
                        WeakTipController.Create(defaultTip, true);
                    }          
                    break;
            }
        }
    }
}
