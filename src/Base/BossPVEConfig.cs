/*
 * Wraps a boss PVE schedule entry: an index and a comma-separated list of weekday numbers,
 * returned either as ints or as display text.
 */
using UnityEngine;

namespace Base
{
    public class BossPVEConfig
    {

        #region Fields

        private int id_;
        private string open_week_day;

        #endregion

        #region 构造与初始化

        public BossPVEConfig(JsonValue json)
        {
            id_ = json.Get("index").GetInt();
            open_week_day = json.Get("openWeekDay").ToString();

        }

        #endregion

        #region 成员方法

        /// <summary>
        /// Splits on commas and parses each piece, e.g. "1,3,5" gives {1, 3, 5}. int.Parse throws a
        /// FormatException on any piece that is not an integer.
        /// </summary>
        public int[] GetDays()
        {
            string[] strs = open_week_day.Split(',');
            int[] weeks = new int[strs.Length];
            for (int i = 0; i < weeks.Length; i++)
            {
                weeks[i] = int.Parse(strs[i]);
            }
            return weeks;
        }

        public int GetId()
        {
            return id_;
        }

        /// <summary>
        /// Replaces each digit 1 to 7 with the text for the key WeekDayLabN and keeps the commas,
        /// e.g. "1,3" becomes the WeekDayLab1 text, a comma, then the WeekDayLab3 text.
        /// </summary>
        public string GetOpenWeekDay()
        {
            return open_week_day.Replace("1", LanguageManager.GetInstance().GetText("WeekDayLab1")).Replace("2", LanguageManager.GetInstance().GetText("WeekDayLab2")).
                Replace("3", LanguageManager.GetInstance().GetText("WeekDayLab3")).Replace("4", LanguageManager.GetInstance().GetText("WeekDayLab4")).Replace("5", LanguageManager.GetInstance().GetText("WeekDayLab5")).
                            Replace("6", LanguageManager.GetInstance().GetText("WeekDayLab6")).Replace("7", LanguageManager.GetInstance().GetText("WeekDayLab7"));
        }

        #endregion
    }
}
