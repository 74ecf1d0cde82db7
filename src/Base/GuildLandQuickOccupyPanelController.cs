/*
 * Shows a panel that lists guild land points with their owner and occupation state, plus either a
 * global countdown or an opening-hours line. The panel controller requests occupation info when it
 * opens and again each time it resumes. Each reply creates one item controller per chapter id that
 * has a config, or refreshes the existing one, and then repositions the grid. Each item fills its
 * labels from its JSON entry and picks a background and title colours from the chapter id. An item
 * may also run its own countdown until the point is fully occupied. Both controllers count down by
 * decrementing an integer on each timer callback, treating each call as one second.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using System;
using enums;
using SystemDelegate;
namespace Base
{
    public class GuildLandQuickOccupyItemController
    {
        const string CHAPTER_NAME = "land_occupy_";
        LSharpBehavior mBehavior;
        GameObject mFlagSpr;
        UILabel mGuildNameLab;
        UILabel mStateLab;
        UILabel mPointNameLab;
        GameObject mGoBtn;
        UILabel mGoBtnLab;
        UISprite mItemBg;
        UILabel mGuildCaptainLab;
        UITexture mChapterTex;
        GameObject mGuildNoHave;
        UILabel mGuildNameTil;
        UILabel mGuildCaptainTil;

        GuildLandOccupyConfig mOccupyConfig;
        /// <summary>
        /// Seconds left until the point is fully occupied; refreshTime decrements it.
        /// </summary>
        int mFullTime;
        /// <summary>
        /// Replaced on every SetTime call. Refresh stops the current timer before Init may create
        /// another.
        /// </summary>
        Timer mTimer;

        /// <summary>
        /// Indexed by the quality that Init derives from the chapter id, giving four entries for
        /// quality 0 to 3.
        /// </summary>
        string[] mItemBgStr = { "ayd_ks_lvse", "ayd_ks_lanse", "ayd_ks_zise", "ayd_ks_hongse" };
        public GuildLandQuickOccupyItemController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mFlagSpr = mBehavior.GetCtrl("guild_flag_spr");           
            mGuildNameLab = mBehavior.GetLabel("guild_name_lab");
            mStateLab = mBehavior.GetLabel("state_lab");
            mPointNameLab = mBehavior.GetLabel("chapter_name");
            mGoBtn = mBehavior.GetCtrl("point_go_btn");
            mGoBtnLab = mBehavior.GetLabel("point_go_btn_lab");
            mItemBg = mBehavior.GetSprite("point_bg");
            mGuildCaptainLab = mBehavior.GetLabel("guild_captain_lab");
            mChapterTex = mBehavior.GetTexture("chapter_tex");
            mGuildNoHave = mBehavior.GetCtrl("guild_flag_nohave");
            mGuildNameTil = mBehavior.GetLabel("guild_name_til");
            mGuildCaptainTil = mBehavior.GetLabel("guild_captain_til");
            UIEventListener.Get(mGoBtn).onClick = OnEnter;

           
                mGoBtnLab.text = LanguageManager.GetInstance().GetText("nav_go_lab");
            mGuildNameTil.text = LanguageManager.GetInstance().GetText("detail_player_social_label");
            mGuildCaptainTil.text = LanguageManager.GetInstance().GetText("guild_occupy_captain_til");
        
        }
        //创建gameobject
        public static GuildLandQuickOccupyItemController Creaete(GameObject parent, GameObject item, GuildLandOccupyConfig config, JsonValue json)
        {
            GameObject   go = NGUITools.AddChild(parent, item);
            go.SetActive(true);
            //获取控制器
            GuildLandQuickOccupyItemController controller = go.GetControllerObj<GuildLandQuickOccupyItemController>();
            controller.Init(config, json);          
            return controller;
        }
        //初始化
        void Init( GuildLandOccupyConfig config, JsonValue json)
        {
            // Runs both on creation and from Refresh, so it resets every label it touches before
            // choosing a view. This includes setting the state colour back to green.
            mOccupyConfig = config;
            mPointNameLab.text = LanguageManager.GetInstance().GetText(mOccupyConfig.GetTitle());
            mStateLab.color = Color.green;

            // A non-null name means a guild holds the point. Otherwise the point is shown as open
            // to occupy, with the flag hidden and the empty-flag marker shown.
            if (json.Get("name") != null && !json.Get("name").IsNull())
            {
                mGuildNameLab.text = json.Get("name").GetString();
                mFlagSpr.SetActive(true);
                mGuildNoHave.SetActive(false);
                mFlagSpr.GetComponent<UISprite>().spriteName = json.Get("logo").GetString();
                if (json.Get("occupyMembers").GetLength() == 0)
                {
                    mGuildCaptainLab.text = string.Empty;
                }
                else
                {
                    // The first entry of occupyMembers is shown as captain; an empty array leaves
                    // the captain label blank.
                    mGuildCaptainLab.text = json.Get("occupyMembers").Get(0).Get("name").GetString();
                }

                if (json.Get("isFullyOccupy").GetInt() == 1)
                {
                    ChangeState();
                }
                else
                {
                    // Remaining time is occupyTime minus the current time. For example, occupyTime
                    // 10000 and current time 9880 give 120, which the countdown then ticks down.
                    long fullTime = json.Get("occupyTime").GetLong() - GameManager.GetInstance().GetCurrentTime();
                    mFullTime = (int)fullTime;
                    SetTime();
                   
                }
            }
            else
            {
                mStateLab.text = LanguageManager.GetInstance().GetText("guild_occupy_immediaty_occupy");
                mGuildNameLab.text = string.Empty;
                mGuildCaptainLab.text = string.Empty;
                mFlagSpr.SetActive(false);
                mGuildNoHave.SetActive(true);
            }
            // Integer division drops the last two digits of the chapter id, so chapter 1205 loads
            // the texture named land_occupy_12.
            string chapterName = CHAPTER_NAME + mOccupyConfig.GetChapterId() / 100;
            Texture chapterIcon = AssetBundleLoad.Instance.LoadObject<Texture>(chapterName, ".png");
            mChapterTex.mainTexture = chapterIcon;

            // Chapter 100 gives quality 0, 400 gives 1, 700 gives 2 and 1000 gives 3. The value
            // picks both the background sprite and the title gradient below, and every quality
            // above 2 falls into the last colour branch.
            int quality = ( mOccupyConfig.GetChapterId() - 100) / 300;
            mItemBg.spriteName = mItemBgStr[quality];
            if (quality == 0)
            {
                mPointNameLab.gradientTop = new Color(13/255.0f,200/255.0f,52/255.0f);
                mPointNameLab.gradientBottom = new Color(164f/255.0f, 1f, 168f/255.0f);
                mPointNameLab.effectColor = Color.black;
            }else if (quality == 1)
            {
                mPointNameLab.gradientTop = new Color(0f / 255.0f, 201f/255.0f, 1f);
                mPointNameLab.gradientBottom = new Color(164f / 255.0f, 236f/255.0f, 1f);
                mPointNameLab.effectColor = new Color(0f / 255.0f, 29f/255.0f, 55f/255.0f) ;
            }else if (quality == 2)
            {
                mPointNameLab.gradientTop = new Color(162f/255.0f, 0f, 1f);
                mPointNameLab.gradientBottom = new Color(1f, 168f/255.0f, 254f/255.0f);
                mPointNameLab.effectColor = new Color(55f / 255.0f, 0f, 86f / 255.0f);
            }
            else
            {
                mPointNameLab.gradientTop = new Color(241f / 255.0f, 177f / 255.0f, 61f/255.0f);
                mPointNameLab.gradientBottom = new Color(1f, 240f / 255.0f, 154f / 255.0f);
                mPointNameLab.effectColor = new Color(87f / 255.0f, 20f / 255.0f, 0f) ;
            }
            
            
        }
        public void Refresh(JsonValue json)
        {
            // Stops the running countdown first, so the old timer does not keep calling
            // refreshTime while Init may start a new one.
            if (mTimer != null)
            {
                mTimer.StopTimer();
            }
            Init(mOccupyConfig, json);
        }
        //获取等待时间
        string GetWaitTime(int time)
        {
            // Returns a minute text when at least 60 remain, a seconds text for 1 to 59, and null
            // for zero or below. Minutes are whole and leftover seconds are dropped, so 125 gives
            // min 2 and the minute text.
            string str = string.Empty;
            int min = time / 60;
            if (min > 0) //分钟
            {
                str = string.Format(LanguageManager.GetInstance().GetText("guild_occupy_minute_occupy"),min);
                return str;
            }
            else
            {
                int sec = time;
                if (sec > 0)
                {
                    str = string.Format(LanguageManager.GetInstance().GetText("guild_occupy_secend_occupy"), sec);
                    return str;
                }
                else
                {
                    return null;
                }
            }
        }
        //即将占领的倒计时
        void SetTime()
        {
           
            // The timer is created on this item's GameObject with refreshTime as its callback,
            // then stopped and started again before use.
            mTimer = Timer.Create(mBehavior.gameObject, refreshTime);
            mTimer.StopTimer();
            mTimer.StartTimer();
        }
        //刷新倒计时
        void refreshTime(float time)
        {
            // Decrements before formatting. At 1, the label first gets GetWaitTime(0), which is
            // null, and the full-occupied text replaces it in the same call.
            mFullTime--;           
            mStateLab.text =GetWaitTime(mFullTime);
            if (mFullTime<=0)
            {
                mTimer.StopTimer();
                mFullTime = 0;
                ChangeState(); //占领结束
            }
        }
        //占领结束
        void ChangeState()
        {
            // Switches the state label to red with the fully occupied text; Init sets green again
            // on the next refresh.
            mStateLab.color = new Color(252/255.0f, 89/255.0f, 93/255.0f);
            mStateLab.text = LanguageManager.GetInstance().GetText("guild_occupy_full_occupy");
        }
        //跳到地图编组页
        void OnEnter(GameObject go)
        {
            BJDebug.LogCG(" go to land occputy");
            // Opens the team page for this item's chapter id.
            GuildLandOccupyTeamController.Create(mOccupyConfig.GetChapterId());
        }
    }
    public class GuildLandQuickOccupyPanelController   
    {

        const string PANEL_NAME = "GuildLandQuickOccupyPanel";
        LSharpBehavior mBehavior;

        //top
        UILabel mTitle;
        UILabel mTimeLab;//时间提示
        UILabel mTimeValLab;//时间具体
        GameObject mExplainBtn; //所有战场通用的说明
        GameObject mExitBtn; //退出和关闭按钮

        GameObject mPointParent;
        GameObject mPointItem;
        /// <summary>
        /// Seconds left in the global countdown; RefreshTime decrements it.
        /// </summary>
        int mEndTime;
        Timer mTimer;

        /// <summary>
        /// Keyed by chapter id, so repeated replies refresh existing items instead of adding
        /// duplicates.
        /// </summary>
        Dictionary<int, GuildLandQuickOccupyItemController> mItemCtrs=new Dictionary<int, GuildLandQuickOccupyItemController>();
        public GuildLandQuickOccupyPanelController(LSharpBehavior behacior)
        {
            mBehavior = behacior;
            InitModel();
            // Registers OnResume under this object's instance id, so the data is requested again
            // whenever the panel resumes.
            mBehavior.gameObject.GetComponent<UIComponent>().AddEventListener("OnResume", OnResume, mBehavior.gameObject.GetInstanceID().ToString());
        }
        /// <summary>
        /// Loads the panel prefab, takes its controller and runs Init, which hides the item
        /// template and sends the first request.
        /// </summary>
        public static GuildLandQuickOccupyPanelController Create()
        {
          GameObject go=  AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
          GuildLandQuickOccupyPanelController controller = go.GetControllerObj<GuildLandQuickOccupyPanelController>();
          controller.Init();
          return controller;
        }

        void InitModel()
        {
            mTitle =  mBehavior.GetLabel("title_lab");
            mTimeLab = mBehavior.GetLabel("time_lab");
            mTimeValLab = mBehavior.GetLabel("time_val_lab");
            mExplainBtn = mBehavior.GetCtrl("explain_btn");
            mExitBtn = mBehavior.GetCtrl("exit_btn");
            mPointParent = mBehavior.GetCtrl("point_parent");
            mPointItem = mBehavior.GetCtrl("point_item");
            UIEventListener.Get(mExitBtn).onClick = OnExit;
            UIEventListener.Get(mExplainBtn).onClick = OnExplain;
        }
        void Init()
        {
        
                mTitle.text = LanguageManager.GetInstance().GetText("guild_occupy_title");
          
            // The template item only serves as a clone source and is kept inactive.
            mPointItem.SetActive(false);
            SendOccupyCommond();
        }
        void OnResume(GameObject go)
        {
            SendOccupyCommond();
        }
        void SendOccupyCommond()
        {
            SocketNetCommand cmd = new SocketNetCommand(NetCommand.COMMAND_GUILD_LAND_OCCUPY_INFO, SendOccupySuccess);
            SocketManager.GetInstance().Send(cmd);
        }
        void SendOccupySuccess(JsonValue json)
        {
            // A reply can arrive after OnDestroy has cleared mBehavior; returning here avoids
            // touching released widgets.
            if (mBehavior==null)
            {
                return;
            }
            JsonValue newjson = json.Get("occupyInfo");
            for (int i = 0; i < newjson.GetLength();i++ )
            {
                int chapter = newjson.Get(i).Get("chapterId").GetInt();
                GuildLandOccupyConfig config = GuildManager.GetInstance().GetGuildLandOccupyConfig(chapter);
                // Entries whose chapter id has no occupation config are skipped and get no item.
                if (config !=null)
                {
                    if (!mItemCtrs.ContainsKey(chapter))
                    {
                        mItemCtrs[chapter] = GuildLandQuickOccupyItemController.Creaete(mPointParent, mPointItem,config,newjson.Get(i));
                    }
                    else
                    {
                        mItemCtrs[chapter].Refresh( newjson.Get(i));
                    }
                   
                }
             
            }
           
            // The template is hidden again and the grid repositioned after items are added or
            // refreshed.
            mPointItem.SetActive(false);
            mPointParent.GetComponent<UIGrid>().Reposition();
            // The old countdown is stopped before a new one may start, since every reply can call
            // SetTime.
            if (mTimer != null)
            {
                mTimer.StopTimer();
            }
            // A canOccupy of 0 shows the configured daily window instead of a countdown. Otherwise
            // the label counts down to nextTime; for example, nextTime 5000 and current time 1400
            // give 3600.
            if (json.Get("canOccupy").GetInt() == 0)
            {
                ChangeUnOpenState();

            }
            else
            {
                mTimeLab.text = LanguageManager.GetInstance().GetText("guild_occupy_still_time_lab");
                int  leftTime = (int)( json.Get("nextTime").GetLong() - GameManager.GetInstance().GetCurrentTime());
                SetTime(leftTime);
            }
        }
        void SetTime(int time)
        {
            mEndTime = time;
            mTimer = Timer.Create(mBehavior.gameObject, RefreshTime);
            mTimer.StopTimer();
            mTimer.StartTimer();
        }
        void RefreshTime(float time)
        {
            mEndTime--;
            // When zero is reached, the countdown stops and the label switches to the
            // opening-hours text.
            if (mEndTime <= 0)
            {
                mTimer.StopTimer();    
                mEndTime =0;
                ChangeUnOpenState();
                return;
            }
            // Formats the remaining seconds as a time of day counted from DateTime(0), so 3725
            // seconds gives 01:02:05.
            System. DateTime date = new DateTime(0);
            date=date.AddSeconds(mEndTime);
            mTimeValLab.text = string.Format(date.ToString("HH:mm:ss"));

        }
        void ChangeUnOpenState()
        {
            mTimeLab.text = LanguageManager.GetInstance().GetText("guild_occupy_active_time_lab");

        
                
          // Both values are read as strings from the global game config and treated as whole
          // hours, with :00 appended to each.
          string  startTime = GlobalConfig.GetInstance().GetGameValueByKey("beginHourOfDay4OccupyLand");
          string EndTime = GlobalConfig.GetInstance().GetGameValueByKey("endHourOfDay4OccupyLand");

            mTimeValLab.text = startTime+ ":00" + " — " + EndTime + ":00";

            //20:00 —23:00
        }
        void OnExplain(GameObject go)
        {
            BJDebug.LogCG("explain for GuildLandQuickOccupy");
            GuildPointMessagePanelController.Create(ExplainType.GuildOccupyExilain);
        }

        void OnExit(GameObject go)
        {
            // Closes the panel by ending its UIComponent.
            mBehavior.GetComponent<UIComponent>().End();
        }

        public void OnDestroy()
        {
            // Clearing mBehavior is what makes SendOccupySuccess ignore replies that arrive later.
            mBehavior = null;
        }
       
    }
}
