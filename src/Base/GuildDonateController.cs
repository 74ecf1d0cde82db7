/*
 * Runs the guild donation panel as a MonoBehaviour whose public fields are assigned in the prefab.
 * Create instantiates the panel and returns its component. Awake wires the close, explain and
 * record buttons; Init then fills each donation item from GuildManager, builds the activity boxes
 * along the bar and draws activity, level, experience, logo and the remaining count. When activity
 * 16 is open, an extra request adds bonus values to the first three items. The record button loads
 * guild logs and opens the record panel only if a donation log dated on the request day is found,
 * and closing refreshes guild info before broadcasting whether donations remain and ending the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Base
{
    public class GuildDonateController : MonoBehaviour
    {
        protected const string GUI_PATH = "GuildDonatePanel";
        public const string close_btn_name = "close_panel_btn";
        public const string container_name = "donate_list_container";
        public const string title_key = "guild_title_donate";
        private const string donate_item_name = "guild_donateitem_go";

        /// <summary>
        /// Format for the experience label, giving for example 300/1000.
        /// </summary>
        private const string SCORE = "{0}/{1}";

        public UIComponent mRoot;
        public GameObject mCloseBtn;
        public GameObject mExplainBtn;
        public GameObject mRecordBtn;
        public UITable mContainer;

        public GameObject mBoxParent;
        public GameObject mBoxItem;

        public GameObject mActiveBar;
        public UILabel mActiveValLab;

        public UILabel mGuildDonateCountLab;
        public UILabel mGuildDonateCountValLab;

        public UISlider mGuildExpBar;
        public UILabel mGuildExpLab;
        public UILabel mGuildExpValLab;
        public UILabel mGuildLevelLab;
        public UILabel mGuildLevelValLab;
        public UISprite mGuildIcon;

        /// <summary>
        /// One controller per activity box, built by CreateBox; RefreshDonateUIPanel refreshes each
        /// one.
        /// </summary>
        public GuildDonateActiveController[] mBoxController;

        public UILabel mBoxScheduleLab;
        public UILabel mTimeClearLab;

        public BJLanguageTextPair mDonateTitle;

        /// <summary>
        /// Init indexes this by donation info position and OnSuccess by slots 0 to 2, so it needs
        /// at least as many entries as either of them uses.
        /// </summary>
        public GuildDonateItemController[] itemCtrls;
        private int mGuildDonateCount;
        private int mGuildDonateCountMax;
        /// <summary>
        /// Starts from the cached updateLogTime when one exists, but SendGetLog replaces it with
        /// the current time before the reply arrives, so GetMyGuildLog compares against the request
        /// time.
        /// </summary>
        private int mLastGetGuildLogUnixTime = 0;
        private List<GuildLogInfo> mGuildInfoList = new List<GuildLogInfo>();

        public GuildDonateController()
        {
        }

        public static GuildDonateController Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            return go.GetComponent<GuildDonateController>();
        }

        /// <summary>
        /// Unity calls Awake as the prefab is instantiated, so the panel is filled before Create
        /// gets the component. Init runs before the bonus request so that the items exist when its
        /// reply updates them.
        /// </summary>
        public void Awake()
        {
            UIEventListener.Get(mCloseBtn).onClick = OnClose;
            UIEventListener.Get(mExplainBtn).onClick = OnOpenExplian;
            UIEventListener.Get(mRecordBtn).onClick = OnOpenRecord;
            Init();
            if (ActivityDataManager.instance.GetOpenActIdList().Contains(16))
            {
                RequestExAdd();
            }

            mDonateTitle.Refresh();
        }

        void RequestExAdd()
        {
            // Asks for the holiday event 16 data; OnSuccess applies the reply's bonus values to
            // the items.
            var cmd = new SocketNetCommand(23012, OnSuccess);
            cmd.AddField("holidayType", 1);
            cmd.AddField("eventId", 16);
            SocketManager.GetInstance().Send(cmd);
        }

        void OnSuccess(JsonValue json)
        {
            var obj = json.Get("eventJo");
            if (obj.HasKey("targetInfo"))
            {
                // targetInfo keys "1" to "3" map to itemCtrls[0] to [2]; a missing key leaves that
                // item unchanged, and keys past 3 are ignored.
                for (int idx = 1; idx <= 3; idx++)
                {
                    if (obj.Get("targetInfo").HasKey(idx.ToString()))
                    {
                        var j = obj.Get("targetInfo").Get(idx.ToString());
                        itemCtrls[idx - 1].SetExAdd(j.Get("devote").GetInt(), j.Get("societyWealth").GetInt(),
                            j.Get("treasureScore").GetInt());
                    }
                }
            }
        }

        protected void Init()
        {
            mGuildDonateCountLab.text = LanguageManager.GetInstance().GetText("guild_donate_count_lab");
            mRecordBtn.transform.Find("Label").GetComponent<UILabel>().text =
                LanguageManager.GetInstance().GetText("guild_donate_record_lab");
            mGuildLevelLab.text = LanguageManager.GetInstance().GetText("guild_level_lab");
            mGuildExpLab.text = LanguageManager.GetInstance().GetText("guild_exp_lab");
            mBoxScheduleLab.text = LanguageManager.GetInstance().GetText("guild_donate_box_schedule");
            mTimeClearLab.text = LanguageManager.GetInstance().GetText("guild_donate_time_clear");

            GuildDonateInfo[] datas = GuildManager.GetInstance().GetAllDonateInfoes();
            int count = datas.Length;
            // Walks from the last info to the first; info i goes to item controller i, so datas
            // and itemCtrls share order.
            for (int i = count - 1; i >= 0; i--)
            {
                itemCtrls[i].Init(this, datas[i]);
            }

            // The player's donation is synced and the boxes are created before
            // RefreshDonateUIPanel runs, since it calls RefreshState on the mBoxController entries
            // that CreateBox fills.
            GetDonateCountFromServer();
            RefreshGuildCoin();
            CreateBox();
            RefreshDonateUIPanel();
        }

        /// <summary>
        /// 刷新当前捐赠数。
        /// </summary>
        public void RefreshGuildCoin()
        {
            GuildManager.GetInstance().GetGuildInfo().SynPlayerDonate();
        }

        /// <summary>
        /// 刷新公会信息面板
        /// </summary>
        public void RefreshDonateUIPanel()
        {
            // 刷新活跃度
            float unit = GuildManager.GetInstance().GetGuildActiveMax() / 1.0f;
            // Bar fill is activity over the maximum; for example, 40 of 100 gives 0.4. The maximum
            // is converted to float so the division is not integer division.
            int current = GuildManager.GetInstance().GetGuildActive();
            mActiveBar.GetComponent<UISlider>().value = current / unit;
            mActiveValLab.text = current.ToString();
            // Each box recomputes its closed, claimable or opened look from the same activity
            // value.
            for (int i = 0; i < mBoxController.Length; i++)
            {
                mBoxController[i].RefreshState();
            }

            // 刷新公会等级经验
            float unitExp = GuildManager.GetInstance().GetGuildInfo().GetSocietyWealth() / 1.0f;
            // Experience is measured against the next level's requirement; with 300 wealth and
            // 1000 needed, the bar is 0.3 and the label reads 300/1000.
            GuildLevelConfig cfg =
                GuildManager.GetInstance().GetGuildLevelByLevel(GuildManager.GetInstance().GetGuildInfo()
                    .GetGuildLevel() + 1);
            float targetUnitExp = 1;
            // A null config means there is no next level, so the bar is full and the label shows
            // Max.
            if (cfg != null)
            {
                targetUnitExp = cfg.GetNeedExp() / 1.0f;
                mGuildExpBar.value = unitExp / targetUnitExp;
                mGuildExpValLab.text = string.Format(SCORE, (int)(unitExp), (int)(targetUnitExp));
            }
            else
            {
                // 已满级
                mGuildExpBar.value = 1;
                mGuildExpValLab.text = "Max";
            }

            string format = LanguageManager.GetInstance().GetText("guild_level_val_lab");
            mGuildLevelValLab.text = string.Format(format, GuildManager.GetInstance().GetGuildInfo().GetGuildLevel());

            // The logo sprite name is the logo id as text, matching the integer sprite names that
            // GuildChangeIconController parses.
            mGuildIcon.spriteName = GuildManager.GetInstance().GetGuildInfo().GetGuildLogoId().ToString();
            mGuildDonateCount = GuildManager.GetInstance().GetDonateCount();
            mGuildDonateCountValLab.text = mGuildDonateCount.ToString();
            // At zero or below, the count turns red and each item updates its donate button; a
            // positive count leaves the label color and the buttons as they are.
            if (mGuildDonateCount <= 0)
            {
                mGuildDonateCountValLab.color = Color.red;
                for (int i = 0; i < itemCtrls.Length; i++)
                {
                    itemCtrls[i].UpdateDonateBtnState();
                }
            }
        }

        private void CreateBox()
        {
            float unit = GuildManager.GetInstance().GetGuildActiveMax() / 1.0f;
            // Pixels per activity point, leaving 10 pixels of the bar unused; a 510-wide bar with
            // a maximum of 100 gives 5. GuildDonateActiveController multiplies this by each box's
            // score.
            float unitDes = (mActiveBar.GetComponent<UISprite>().width - 10) / unit;
            mBoxController = new GuildDonateActiveController[GuildManager.GetInstance().GetGuildActiveBox().Count];
            for (int i = 0; i < mBoxController.Length; i++)
            {
                // Box ids passed are 1 up to the box count, one per configured box.
                mBoxController[i] = GuildDonateActiveController.Create(mBoxParent, mBoxItem, i + 1, unitDes);
            }

            // Hidden after cloning so the template itself is not shown, while the clones keep the
            // active state copied from it.
            mBoxItem.SetActive(false);
        }

        protected void GetDonateCountFromServer()
        {
        }

        private void OnDonateFail(JsonValue json)
        {
        }

        protected void OnGetDonateInfoSuccess(JsonValue data)
        {
        }

        private void OnOpenExplian(GameObject go)
        {
            GuildDonateExplainController.Create();
        }

        private void OnOpenRecord(GameObject go)
        {
            SendGetLog();
        }

        /// <summary>
        /// 关闭界面。
        /// </summary>
        /// <param name="obj"></param>
        protected void OnClose(GameObject obj)
        {
            // ExitPanel runs only as the callback of the guild info refresh, so the panel stays
            // open until that refresh calls back.
            GuildManager.GetInstance().RefreshGuildInfo(ExitPanel);
        }

        protected void ExitPanel()
        {
            // GuildDonateBuildView listens for this event and shows its tip when the value is
            // true, meaning donations remained at the last RefreshDonateUIPanel.
            EventNotificationCenter.GetInstance().Broadcast("guild_donate_tip",
                mGuildDonateCount > 0);
            mRoot.End();
        }

        /// <summary>
        /// 发送获取日志信息请求
        /// </summary>
        private void SendGetLog()
        {
            // A cached log file supplies the time of the last log update. Without one, the field's
            // current value is sent: 0 on a fresh panel, or the time of this panel's previous
            // request.
            JsonValue cache = BJUtility.ReadJsonFromFile(GuildManager.GetInstance().GetGuildLogLocalDataPath());
            if (cache != null && !cache.IsNull())
            {
                mLastGetGuildLogUnixTime = cache.Get("updateLogTime").GetInt();
            }

            GuildNetCommand net = new GuildNetCommand(this, 23313, GetMyGuildLog, GetLogFail);
            NetCommand cmd = net.GetCommand();
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            int currentTime = (int)GameManager.GetInstance().GetCurrentTime();
            cmd.AddField("lastLogTime", mLastGetGuildLogUnixTime);
            cmd.AddField("count", GuildManager.GetInstance().GetGuildConfig().guildLogContentMaxCount);
            // Set to the current time after the old value was added to the request, so the request
            // carries the previous time while GetMyGuildLog sees the time of this request.
            mLastGetGuildLogUnixTime = currentTime;
            net.SendCommand();
        }

        /// <summary>
        /// 获取到日志信息
        /// </summary>
        /// <param name="json"></param>
        private void GetMyGuildLog(JsonValue json)
        {
            mGuildInfoList = GuildManager.GetInstance().GetGuildLog(json, mLastGetGuildLogUnixTime);
            bool isHave = false;
            // Scans from the end for the first donation log and skips other log types. If that
            // entry's short date equals the date of the request time, the record panel opens;
            // otherwise the scan stops and the empty tip shows, as it also does when no donation
            // log exists.
            for (int i = mGuildInfoList.Count - 1; i >= 0; --i)
            {
                if (mGuildInfoList[i].logType != GuildLogType.GUILD_LOG_DEVOTE)
                {
                    continue;
                }
                // {0:d} gives only the short date, so two times on the same day compare equal
                // regardless of the hour.
                string createTime = string.Format("{0:d}", BJUtility.ToDataTimeSec(mGuildInfoList[i].createAt));
                string lastGetTime = string.Format("{0:d}", BJUtility.ToDataTimeSec(mLastGetGuildLogUnixTime));
                if (lastGetTime != createTime)
                {
                    break;
                }
                isHave = true;
                break;

            }
            if (!isHave)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("donate_log_is_null"), true);
                return;
            }
            GuildDonateRecordController.Create(mGuildInfoList, mLastGetGuildLogUnixTime);
        }

        private void GetLogFail(JsonValue json)
        {
        }
    }
}
