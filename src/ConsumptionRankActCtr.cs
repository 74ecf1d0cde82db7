/*
 * Activity panel for a consumption ranking. Create instantiates and parents the prefab and sends
 * the data request, while Awake fills the static captions. The reply fills two lists and sets the
 * end time, then starts a one-second countdown. The reward rows go to the endless list, and the
 * ranking table goes to ConsumptionRankCtr when the button is clicked. The button only gets its
 * handler after data has arrived, so it does nothing before that.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Config;

/// <summary>
/// 消费排行活动界面
/// </summary>
public class ConsumptionRankActCtr : MonoBehaviour
{
    /// <summary>
    /// Seconds per day. The countdown divides the remaining time by it, so endTime and the current
    /// time are treated as seconds.
    /// </summary>
    protected const int DAY_TIME = 86400;
    public const string GUI_PATH = "consumptionRankActObj";

    public UILabel explainLab;
    public UILabel explainValue;
    public UILabel buttonLab;
    public UILabel myRank;
    public UILabel myRankValue;
    public UILabel mTimerLabelDes;
    public UILabel mTimerLabel;
    public GameObject Button;
    public UIEndlessList list;
    public GameObject rewardItem;

    private Timer mTimer;
    private long endTime;        //结束时间
    /// <summary>
    /// Ranking rows from the reply, handed by reference to the rank popup.
    /// </summary>
    List<ConsumptionRankInfo> rankInfo = new List<ConsumptionRankInfo>();
    List<ConsumptionRankInfo> rewardInfos = new List<ConsumptionRankInfo>();       //排行奖励

    public static ConsumptionRankActCtr Create(GameObject parent)
    {
        GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
        NGUIUtility.SetParent(go, parent);
        ConsumptionRankActCtr consRank = go.GetComponent<ConsumptionRankActCtr>();
        consRank.RequestData();
        return consRank;
    }

    public void Awake()
    {
        explainLab.text = LanguageManager.GetInstance().GetText("activity_content_title_des");
        explainValue.text = LanguageManager.GetInstance().GetText("summer_act_18_des");//新详细说明
        mTimerLabelDes.text = LanguageManager.GetInstance().GetText("activity_title_timer_des");

        myRank.text = LanguageManager.GetInstance().GetText("my_rank_label");
        buttonLab.text = LanguageManager.GetInstance().GetText("consumption_rank_label");
    }

    void RequestData()
    {
        // Success handles the reply; Fail ignores errors, so on failure the lists stay empty and
        // no timer starts.
        SocketNetCommand command = new SocketNetCommand(this, (short)CommandGame.ConsumptionSummer2015, Success, Fail);
        command.AddField("holidayType", 1);
        command.AddField("eventId", (int)ActivityEconomySummer2015.EID_18);
        SocketManager.GetInstance().Send(command);
    }

    void Success(JsonValue json)
    {
        JsonValue ActivityObj = json.Get("eventJo");
        endTime = ActivityObj.Get("endTime").GetLong();
        myRankValue.text = ActivityObj.Get("rank").GetString();
        JsonValue rewardRanks = ActivityObj.Get("targets");
        for (int i = 0; i < rewardRanks.GetLength(); i++)
        {
            ConsumptionRankInfo info = new ConsumptionRankInfo();
            // Each reward target covers exactly one rank, so startRank equals endRank and
            // ConsumptionRankItem shows the player name instead of a range.
            info.startRank = info.endRank = rewardRanks.Get(i).Get("rank").GetInt();      //开始排名
            info.Items = new List<KnapsackItem>();
            info.name = rewardRanks.Get(i).Get("playerName").GetString();
            for (int j = 0; j < rewardRanks.Get(i).Get("rewardInfo").GetLength(); j++)
            {
                KnapsackItem item = new KnapsackItem();
                item.Init(rewardRanks.Get(i).Get("rewardInfo").Get(j));
                info.Items.Add(item);
            }
            // Entries are appended without clearing, so each reply adds rows to the existing
            // lists.
            rewardInfos.Add(info);
        }

        JsonValue ranks = ActivityObj.Get("ranks");     //排名列表
        for (int i = 0; i < ranks.GetLength(); i++)
        {
            ConsumptionRankInfo info = new ConsumptionRankInfo();
            info.startRank = ranks.Get(i).Get("rank").GetInt();
            info.name = ranks.Get(i).Get("name").GetString();
            // vip is not read from the reply, so these rows keep 0 and ConsumptionRankItemCtr
            // shows "VIP0".
            info.consumptionDiamon = ranks.Get(i).Get("score").GetInt();
            rankInfo.Add(info);
        }

        // The reward rows drive the endless list, and OnInitItem binds each visible row by its
        // index.
        list.Init(OnInitItem, rewardInfos.Count, rewardItem);

        //生成定时器
        if (mTimer == null)
        {
            // Created only once even if Success runs again; TimeDel then refreshes the countdown
            // on each tick.
            mTimer = Timer.Create(this.gameObject, TimeDel, 1, 1);
            mTimer.StartTimer();
        }

        UIEventListener.Get(Button).onClick = OnShowRank;
    }

    //显示排行界面
    void OnShowRank(GameObject go)
    {
        ConsumptionRankCtr.Create(rankInfo, myRankValue.text);
    }

    //显示剩余时间
    private void TimeDel(float time)
    {
        long leftTime = GetLeftTime();

        // With 90061 seconds left, day is 1 and res is 3661, which GetFormatTime renders after the
        // localized day word. At zero or below the label shows "00:00" instead.
        int day = (int)(leftTime / DAY_TIME);
        day = day >= 0 ? day : 0;
        long res = leftTime % DAY_TIME;
        if (leftTime <= 0)
        {
            mTimerLabel.text = "00:00";
        }
        else
        {
            mTimerLabel.text = day + LanguageManager.GetInstance().GetText("activity_title_time_day") + " " + Timer.GetFormatTime(res, false);
        }
    }

    //获取剩余时间
    public long GetLeftTime()
    {
        long currentTime = GameManager.GetInstance().GetCurrentTime();
        // Negative once the event has ended.
        return endTime - currentTime;
    }

    void Fail(JsonValue json)
    {
    }

    //初始化列表
    private void OnInitItem(GameObject itemObj, int realIndex)
    {
        ConsumptionRankItem rankItem = itemObj.GetComponent<ConsumptionRankItem>();
        // Reward rows pass their stored player name as the name shown for a single rank.
        rankItem.Init(rewardInfos[realIndex], rewardInfos[realIndex].name);
    }

    //关闭ui界面
    public void Close()
    {
        if (this.gameObject != null)
        {
            // Hidden first because Destroy only takes effect at the end of the frame.
            this.gameObject.SetActive(false);
            GameObject.Destroy(this.gameObject);
        }
    }
}
