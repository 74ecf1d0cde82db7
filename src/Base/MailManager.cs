using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Base {

    public class MailManager : IBaseManager {
        public static class MailEvent {
            public const string MAIL_DATA_UPDATE = "mail_data_update";
        }

        public const string ACTIVITY_RECEIVE_STATE_CHANGE = "activity_receive_state_change";
        private const int MAIL_MIN_TYPE = 1;
        private const int MAIL_MAX_TYPE = 5000;
        private static string searchMailId = string.Empty;

        private bool isClear;
        private int noReadSystemBackstageMailCount_;
        private int noGetSystemBackstageMailCount_;
        private int noReadSystemMailCount_;
        private int noGetSystemMailCount_;
        private int noReadPersonMailCount_;
        private int sendNoFriendMailCount_;
        private string MAIL_LOCAL_DATA = "Mail_Cache_Data";
        private long lastTime_;

        private List<MailInfo> systemMails_ = new List<MailInfo>();
        private List<MailInfo> systemBackstageMails_ = new List<MailInfo>();
        private List<MailInfo> personalMails_ = new List<MailInfo>();
        private List<MailInfo> systemPushNews_ = new List<MailInfo>();


        private static MailManager instance_ = null;

        /// <summary>
        /// A new instance replaces the static singleton. The old one's Destroy is called first.
        /// </summary>
        public MailManager(LSharpBehavior behavior) {
            if (instance_ != null) {
                instance_.Destroy();
            }
            instance_ = this;

        }

        public static MailManager GetInstance() {
            return instance_;
        }

        public bool IsCanSendMsg() {
            // The level gate comes from config sendMsgOpenLevel. int.Parse throws if that value is
            // missing or not a number.
            int openLv = int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("sendMsgOpenLevel"));
            if (HeroManager.GetInstance().GetHeroInfo().GetLevel() < openLv) {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("send_msg_mini_level_tip"), true);
                return false;
            }
            return true;
        }

        private void Destroy() {
        }

        public IEnumerator Init() {
            MonitorManager.GetInstance().Add(this);
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", SendGetMailDataRequest);
            EventNotificationCenter.GetInstance().AddListener<int, JsonValue>("RESPONSE_EVENT", AppendMailInfo);
            EventNotificationCenter.GetInstance().AddListener("base_panel_onResume", OnBasePanelEvent);
            yield return 0;
        }


        // Marry START
        private List<JsonValue> mMarryMaills = new List<JsonValue>();
        private bool isCanCreateMarryBox = true;
        private bool isCanDo = true;
        private bool isFirstAdd = true;

        private void ReadMarriageJson() {
            // The load is done only once per instance, and only after a gpId exists. Until then
            // the call returns and tries again next time.
            if (isFirstAdd) {
                if (PlayerInfo.GetInstance().GetGpId() == null) {
                    return;
                }
                isFirstAdd = false;
                JsonValue json = BJUtility.ReadJsonFromFile("MarriageMsg_" + PlayerInfo.GetInstance().GetGpId());
                if (json != null) {
                    var jj = json.Get("msg");
                    if (!jj.IsNull()) {
                        for (int i = 0; i < jj.GetLength(); i++) {
                            // Entries are de-duplicated by the pair fromGpId and type, so the same
                            // sender can have one entry of each type.
                            if (!mMarryMaills.Exists(g => g.Get("fromGpId").GetInt() == jj.Get(i).Get("fromGpId").GetInt() &&
                                g.Get("type").GetInt() == jj.Get(i).Get("type").GetInt())) {
                                mMarryMaills.Add(jj.Get(i));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 3021  
        /// </summary>
        public void AddMarriageMsg(FriendInfo info) {
            if (!mMarryMaills.Exists(g => g.Get("fromGpId").GetInt() == info.uid && g.Get("type").GetInt() == 3021)) {
                JsonValue json = new JsonValue();
                json.Add("fromGpId", info.uid);
                json.Add("fromName", info.nickName);
                json.Add("fromIcon", info.level);
                json.Add("fromLevel", info.uid);
                json.Add("type", 3021);
                mMarryMaills.Add(json);
            }
        }

        public void WriteMarriageJsonToFile() {
            JsonValue nn = new JsonValue();
            JsonValue json2 = JsonValue.Array();
            nn.Add("msg", json2);
            for (int i = 0; i < mMarryMaills.Count; i++) {
                json2.Add(mMarryMaills[i]);
            }
            BJUtility.WriteJsonToFile(nn, "MarriageMsg_" + PlayerInfo.GetInstance().GetGpId());
        }

        public void Clear() {
            MonitorManager.GetInstance().Remove(this);
            ResetMail();
            EventNotificationCenter.GetInstance().RemoveListener<int, JsonValue>("RESPONSE_EVENT", AppendMailInfo);
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", SendGetMailDataRequest);
            EventNotificationCenter.GetInstance().RemoveListener("base_panel_onResume", OnBasePanelEvent);
        }

        private void LoadMailCache() {
            ResetMail();
            try {
                // The cache key combines the login id and gpId. SaveMailData writes to the default
                // key until this method has run.
                MAIL_LOCAL_DATA = SessionManager.GetInstance().GetLoginId() + "Mail_Cache_Data" + PlayerInfo.GetInstance().GetGpId();
                JsonValue json = BJUtility.ReadJsonFromFile(MAIL_LOCAL_DATA);
                if (json == null) return;
                // A cache written for a different player is ignored, with only a log entry.
                if (json.Get("gpId").GetString().Equals(PlayerInfo.GetInstance().GetGpId())) {
                    lastTime_ = json.Get("lastTime").GetLong();
                    BJDebug.Log("mail cache lastTime = " + lastTime_);
                    AppendMailInfoByJson(json.Get("msgs"));
                    AppendMailInfoByJson(json.Get("msgList"));
                } else {
                    BJDebug.Log("no player mail cache!prePlayer=" + json.Get("gpId").GetString()
                        + " nowPlayer=" + PlayerInfo.GetInstance().GetGpId());
                }
            } catch (System.Exception e) {
                BJDebug.Log("Exception:mail local data json is not exsist," + e.Message);
                return;
            }
        }

        public void SaveMailData() {
            // Without a gpId nothing is saved, because the cache is checked against it on load.
            if (PlayerInfo.GetInstance().GetGpId() == null) {
                return;
            }
            JsonValue json = new JsonValue();
            json.Add("gpId", PlayerInfo.GetInstance().GetGpId());
            json.Add("lastTime", lastTime_);
            //邮件缓存
            JsonValue msgList = JsonValue.Array();
            json.Add("msgs", msgList);
            foreach (var elem in systemBackstageMails_) {
                msgList.Add(elem.ToJson());
            }
            foreach (var elem in systemMails_) {
                msgList.Add(elem.ToJson());
            }
            foreach (var elem in personalMails_) {
                msgList.Add(elem.ToJson());
            }

            BJUtility.WriteJsonToFile(json, MAIL_LOCAL_DATA);
        }

        private void ResetMail() {
            systemMails_.Clear();
            systemBackstageMails_.Clear();
            personalMails_.Clear();
            systemPushNews_.Clear();

        }

        public int GetSystemMaxMailCount() {
            return int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("systemMsgMaxCount"));
        }

        public int GetPersonalMaxMailCount() {
            return int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("playerMsgMaxCount"));
        }

        public int GetMaxMailReserve() {
            return int.Parse(GlobalConfig.GetInstance().GetGameValueByKey("msgMaxReserveDay"));
        }

        public int GetNoReadSystemMailCount() {
            return noReadSystemMailCount_;
        }

        public int GetNoGetSystemMailCount() {
            return noGetSystemMailCount_;
        }

        public int GetNoReadSystemBackstageMailCount() {
            return noReadSystemBackstageMailCount_;
        }

        public int GetNoGetSystemBackstageMailCount() {
            return noGetSystemBackstageMailCount_;
        }

        public int GetNoReadPersonMailCount() {
            return noReadPersonMailCount_;
        }

        public int GetNoReadMailCount() {
            return noReadSystemBackstageMailCount_ + noReadSystemMailCount_ + noReadPersonMailCount_;
        }

        public void UpdateNoReadMailCount() {
            noReadSystemMailCount_ = 0;
            noReadPersonMailCount_ = 0;
            noGetSystemMailCount_ = 0;
            noGetSystemBackstageMailCount_ = 0;
            noReadSystemBackstageMailCount_ = 0;

            // Unread counts cover all three lists. Unreceived counts cover only the two system
            // lists with attachments.
            foreach (MailInfo inMailInfo in systemBackstageMails_) {
                if (inMailInfo.isRead == false) {
                    ++noReadSystemBackstageMailCount_;
                }
            }
            foreach (MailInfo inMailInfo in systemMails_) {
                if (inMailInfo.isRead == false) {
                    ++noReadSystemMailCount_;
                }
            }
            foreach (MailInfo inMailInfo in personalMails_) {
                if (inMailInfo.isRead == false) {
                    ++noReadPersonMailCount_;
                }
            }
            //还有未领取邮件
            foreach (MailInfo inMailInfo in systemBackstageMails_) {
                if (inMailInfo.hasAttachment == true && inMailInfo.isRecv == false) {
                    ++noGetSystemBackstageMailCount_;
                }
            }
            foreach (MailInfo inMailInfo in systemMails_) {
                if (inMailInfo.hasAttachment == true && inMailInfo.isRecv == false) {
                    ++noGetSystemMailCount_;
                }
            }

            // Badge 10007 shows when any counter is above zero. The last argument is the on/off
            // state.
            if (noReadSystemMailCount_ > 0 || noReadPersonMailCount_ > 0 || noGetSystemMailCount_ > 0 || noGetSystemBackstageMailCount_ > 0 || noReadSystemBackstageMailCount_ > 0) {
                EventNotificationCenter.GetInstance().Broadcast<int, bool, bool>("disappear_and_iconNotif", 10007, true, true);
            } else {
                EventNotificationCenter.GetInstance().Broadcast<int, bool, bool>("disappear_and_iconNotif", 10007, true, false);
            }

        }

        public int GetCanSendNoFriendMailCount() {
            return sendNoFriendMailCount_;
        }

        public void LoadMailData(JsonValue json) {
            AppendMailInfoByJson(json.Get("msgs"));
            AppendMailInfoByJson(json.Get("msgList"));
            SetLastSendTime();
        }

        private void SendGetMailDataRequest(JsonValue json) {
            SocketNetCommand cmd = new SocketNetCommand(22101, LoadMailData);
            cmd.SetIsConfigRequest(true);
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            // Sending lastTime 0 asks the server for all mail, not only newer mail.
            cmd.AddField("lastTime", 0); //注：现在写0就表示全拉
            SocketManager.GetInstance().Send(cmd);
        }

        public void SendGetNewMailRequest() {
            SocketNetCommand cmd = new SocketNetCommand(22105, (JsonValue json) => {
                SetLastSendTime();
                BJDebug.Log(JsonUtility.ToStringForJS(json));
            });
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            SocketManager.GetInstance().Send(cmd);
        }

        public void AppendMailInfo(int code, JsonValue json) {
            // This loads the saved marriage queue once, before new notices append to it, so saved
            // entries stay ahead of new ones.
            ReadMarriageJson();
            AppendMailInfoByJson(json.Get("msgs"));
            AppendMailInfoByJson(json.Get("msgList"));
        }

        public List<MailInfo> GetAllMailData() {
            List<MailInfo> allMailInfos = new List<MailInfo>();
            allMailInfos.AddRange(systemMails_);
            allMailInfos.AddRange(personalMails_);
            allMailInfos.AddRange(systemBackstageMails_);
            return allMailInfos;
        }

        public List<MailInfo> GetSystemMailData() {
            return systemMails_;
        }

        public List<MailInfo> GetSystemBackstageMailData() {
            return systemBackstageMails_;
        }

        public List<MailInfo> GetPersonalMailData() {
            return personalMails_;
        }

        public List<MailInfo> GetSystemPushNews() {
            return systemPushNews_;
        }

        /// <summary>
        /// The lists are searched in the order system, backstage, personal. Only the first match is
        /// removed.
        /// </summary>
        public void DeleteMailById(string inId) {
            searchMailId = inId;
            MailInfo mailinfo = systemMails_.Find(equalWithMailId);
            if (null != mailinfo) {
                systemMails_.Remove(mailinfo);
            } else {
                mailinfo = systemBackstageMails_.Find(equalWithMailId);
                if (null != mailinfo) {
                    systemBackstageMails_.Remove(mailinfo);
                } else {
                    mailinfo = personalMails_.Find(equalWithMailId);
                    if (null != mailinfo) {
                        personalMails_.Remove(mailinfo);
                    }
                }
            }
        }

        #region message Handler
        ///<summary>
        ///删除指定ID和类型的邮件
        ///</summary>
        ///<param name="id">邮件ID.</param>
        ///<param name="inType">类型: 后台系统邮件, 系统邮件, 玩家邮件.</param>
        /// <param name="deleteAttachment">为true时只删除有附件的邮件.</param>
        public void DeleteMailByIndexAndType(string id, MailInfo.MailType inType, bool deleteAttachment = false) {
            searchMailId = id.ToString();
            if (inType == MailInfo.MailType.SystemBackstageMail) {
                //后台系统邮件
                if (systemBackstageMails_.Count > 0) {
                    MailInfo mailInfo = systemBackstageMails_.Find(equalWithMailId);
                    if (mailInfo != null) {
                        // With deleteAttachment true, mail without an attachment is left in place.
                        if (deleteAttachment) {
                            if (mailInfo.hasAttachment == true) {
                                systemBackstageMails_.Remove(mailInfo);
                            }
                        } else {
                            systemBackstageMails_.Remove(mailInfo);
                        }
                    }
                }
            } else if (inType == MailInfo.MailType.SystemMail) {
                //系统邮件
                if (systemMails_.Count > 0) {
                    MailInfo mailInfo = systemMails_.Find(equalWithMailId);
                    if (mailInfo != null) {
                        if (deleteAttachment) {
                            if (mailInfo.hasAttachment == true) {
                                systemMails_.Remove(mailInfo);
                            }
                        } else {
                            systemMails_.Remove(mailInfo);
                        }
                    }
                }
            } else if (inType == MailInfo.MailType.PersonalMail) {
                //玩家邮件
                if (personalMails_.Count > 0) {
                    MailInfo mailInfo = personalMails_.Find(equalWithMailId);
                    if (mailInfo != null) {
                        if (deleteAttachment) {
                            if (mailInfo.hasAttachment == true) {
                                personalMails_.Remove(mailInfo);
                            }
                        } else {
                            personalMails_.Remove(mailInfo);
                        }
                    }
                }
            }
        }

        private void AppendMailInfoByJson(JsonValue json) {

            if (json == null || json.GetLength() <= 0) return;
            BJDebug.LogCG("msg:" + JsonUtility.ToString(json));
            JsonValue tempJson = null;
            for (int i = 0; i < json.GetLength(); i++) {
                tempJson = json.Get(i);
                int inType = tempJson.Get("type").GetInt();
                long currentTime = GameManager.GetInstance().GetCurrentTime();

                // Type 4001 is handled before the range check and is never stored as mail. Any
                // type outside MAIL_MIN_TYPE..MAIL_MAX_TYPE falls to the final else and is
                // dropped.
                if (inType == 4001) {  // 4001  充值成功
                    JsonValue content = JsonUtility.ToObjectFromJS(tempJson.Get("content").GetString());
                    string chargerName = string.Empty;
                    if (content.HasKey("chargerId")) {
                        chargerName = content.Get("chargerName").GetString();
                    }
                    RewardInfo info = new RewardInfo(tempJson);
                    if (info.GetItems().Count > 0 || info.GetHeroEquipmentItems().Count > 0 || info.GetEidolonItems().Count > 0) {
                        GameObject go = RewardTipController.Create(info);
                        RewardTipController ctrl = BaseBehavior.GetControllerObj<RewardTipController>(go);
                        ctrl.SetAutoDestory(false);
                        if (string.IsNullOrEmpty(chargerName)) {
                            ctrl.SetNameText();
                        } else {
                            ctrl.SetPayForWhoText(chargerName);
                        }
                    }
                    if (content.HasKey("vipScore")) {
                        int score = content.Get("vipScore").GetInt();
                        if (VipManager.GetInstance().GetVipScore() < score) {
                            // Only an increase in VIP score is added to the weekly amount. For
                            // example, a current score of 100 and an incoming score of 130 adds
                            // 30; an incoming score of 90 adds nothing.
                            MarriageManager.GetInstance().weeklyPayMoney += score - VipManager.GetInstance().GetVipScore();
                        }
                    }
                    EventNotificationCenter.GetInstance().Broadcast("charge_success");
                    EventNotificationCenter.GetInstance().Broadcast<JsonValue>("vip_info_update", JsonUtility.ToObjectFromJS(tempJson.Get("content").GetString()));
                    StatManager.GetInstance().OnStat(StatType.PayConfirm, JsonUtility.ToObjectFromJS(tempJson.Get("content").GetString()));
                    RewardManager.GetInstance().ProcessCurrency(tempJson, false, false);
                } else if (inType >= MAIL_MIN_TYPE && inType <= MAIL_MAX_TYPE) {
                    // Expired entries are dropped before the duplicate checks, so they never reach
                    // any list or trigger any side effect.
                    if (currentTime > tempJson.Get("vaildEndTime").GetLong()) {
                        continue; //超过有效期的邮件直接丢弃，不处理
                    }
                    // searchMailId is the static value that equalWithMailId compares against. It
                    // must be set before every Find that uses that predicate, and it is shared by
                    // all callers.
                    searchMailId = tempJson.Get("msgId").GetString();
                    if (systemBackstageMails_.Find(equalWithMailId) != null) {
                        continue;
                    }
                    if (systemMails_.Find(equalWithMailId) != null) {
                        continue;
                    }
                    if (personalMails_.Find(equalWithMailId) != null) {
                        continue;
                    }
                    if (systemPushNews_.Find(equalWithMailId) != null) {
                        continue;
                    }
                    MailInfo inMailInfo = new MailInfo(tempJson);
                    //加入黑名单的玩家邮件不显示
                    if (FriendManager.GetInstance().IsInBlackList(inMailInfo.fromUid)) {
                        continue;
                    }
                    if (inMailInfo.mailType == MailInfo.MailType.SystemBackstageMail) {
                        //后台系统邮件,默认 最早的放在末尾后被移除
                        if (systemBackstageMails_.Count >= GetSystemMaxMailCount()) {
                            systemBackstageMails_.RemoveAt(systemBackstageMails_.Count - 1);
                        }
                        systemBackstageMails_.Add(inMailInfo);
                    } else if (inMailInfo.mailType == MailInfo.MailType.SystemMail) {
                        //系统邮件, 默认 最早的放在末尾后被移除
                        if (systemMails_.Count >= GetSystemMaxMailCount()) {
                            systemMails_.RemoveAt(systemMails_.Count - 1);
                        }
                        systemMails_.Add(inMailInfo);
                    } else if (inMailInfo.mailType == MailInfo.MailType.PersonalMail) {
                        //玩家邮件数量有限制,满了就不收取了。
                        if (personalMails_.Count < GetPersonalMaxMailCount()) {
                            personalMails_.Add(inMailInfo);
                        }
                    } else {
                        //系统信息
                        systemPushNews_.Add(inMailInfo);
                        if (inType == 3002) {   // 3002 购买月卡成功
                            // The content field holds a JSON string and is parsed before use.
                            JsonValue content = JsonUtility.ToObjectFromJS(tempJson.Get("content").GetString());
                            MonthCardInfo info = new MonthCardInfo();
                            info.Init(content);
                            VipManager.GetInstance().SetMonthCardInfo(info);
                        } else if (inType == 3003 || inType == 3004) {   // 3003 玩家活动开启 3004 玩家活动结束  领奖
                            if (inType == 3003) {
                                EventNotificationCenter.GetInstance().Broadcast("request_activity_update");
                            }
                            if (inType == 3004) {
                                EventNotificationCenter.GetInstance().Broadcast<string>(ACTIVITY_RECEIVE_STATE_CHANGE, inMailInfo.contentDes);
                            }
                        } else if (inType == 3006) {  // 3006 成就值改变
                            EventNotificationCenter.GetInstance().Broadcast<JsonValue>("achieve_value_changed", tempJson.Get("content"));
                        } else if (inType == 3009) { // 3009 玩家竞技场变化
                            ArenaManager.GetInstance().IsShowTip = true;
                            EventNotificationCenter.GetInstance().Broadcast<bool>("arena_unit_tip", true);
                        } else if (inType == 3005) { // 3005 新的好友请求
                            EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", 10006, true);
                            FriendManager.hasNewRequest = true;
                            EventNotificationCenter.GetInstance().Broadcast("need_refresh_friend_request");
                        } else if (inType == 3010) { // 3010  引导ID变化
                            EventNotificationCenter.GetInstance().Broadcast<int, bool>("notif_ui", 10026, true);
                        } else if (inType == 3013) {
                            EventNotificationCenter.GetInstance().Broadcast<string>("other_activity_notif_update", inMailInfo.contentDes);
                        } else if (inType == 3016) {
                            EventNotificationCenter.GetInstance().Broadcast<JsonValue>("np_activity_cur_value_update", tempJson.Get("content"));
                        } else if (inType == 3017) {
                            EventNotificationCenter.GetInstance().Broadcast<JsonValue>("main_task_value_update", JsonUtility.ToObjectFromJS(tempJson.Get("content").GetString()));
                        } else if (inType == 3015) { // 3015 工会信息改变
                            SocketNetCommand cmd = new SocketNetCommand(23352, GetGuildSysSuccess);
                            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
                            SocketManager.GetInstance().Send(cmd);
                        } else if (inType == 3018) { // 3018 采集掠夺奖励
                            RobManager.GetInstance().SetRobIsShowRewardTip(true);
                            EventNotificationCenter.GetInstance().Broadcast<bool>("rob_reward_notif", true);
                        } else if (inType == 3019) {    // 3019 同意组队邀请
                            // Any open invitation panel is cancelled before the new one is
                            // created, so only one is shown.
                            GameObject go = GameObject.Find("TopInvitationPanel(Clone)");
                            if (go != null) {
                                go.GetComponent<TopInvitationCtrl>().OnCancel(null);
                            }
                            TopInvitationCtrl.Create(tempJson);
                        } else if (inType == 3020) {    // 3020 英雄名望等级提升
                            JsonValue content = JsonUtility.ToObjectFromJS(tempJson.Get("content").GetString());
                            EventNotificationCenter.GetInstance().Broadcast<JsonValue>("hero_honor_state_change", content);
                            HonorUnlockPanelCtr.Create(content);
                        } else if (inType == 3021) { // 3021 请求结婚
                            JsonValue content = JsonUtility.ToObjectFromJS(tempJson.Get("content").GetString());
                            // The type is written into the content so the dialog code can choose
                            // its text. The queue is saved to file right away so a restart keeps
                            // it.
                            content.Add("type", 3021);
                            mMarryMaills.Add(content);
                            WriteMarriageJsonToFile();
                            ProcessNow();
                        } else if (inType == 3022) { //3022 好友赠送结婚戒指回复
                            JsonValue content = JsonUtility.ToObjectFromJS(tempJson.Get("content").GetString());
                            content.Add("type", 3022);
                            if (content.Get("isAccept").GetInt() == 1) {
                                PlayerInfo.GetInstance().CoupleName_ = content.Get("fromName").GetString();
                                MarriageManager.GetInstance().isMarried = true;
                                // The marriage time is set only when none is recorded yet, so an
                                // earlier time is kept.
                                if (MarriageManager.GetInstance().mMarriedTime == 0) {
                                    MarriageManager.GetInstance().mMarriedTime = inMailInfo.createTime;
                                }
                                MarriageManager.GetInstance().mCouple = content.Get("fromGpId").GetInt();
                                SendType(1);
                            }
                            mMarryMaills.Add(content);
                            WriteMarriageJsonToFile();
                            ProcessNow();
                        } else if (inType == 3024) { //3024    可以领取甜蜜红包
                            MarriageManager.GetInstance().MoneyPacket = 1;
                        } else if (inType == 3023) { // 3023 离婚
                            MarriageManager.GetInstance().isMarried = false;
                            SendType(0);
                            PlayerInfo.GetInstance().CoupleName_ = "";
                            JsonValue content = JsonUtility.ToObjectFromJS(tempJson.Get("content").GetString());
                            content.Add("type", 3023);
                            mMarryMaills.Add(content);
                            WriteMarriageJsonToFile();
                            ProcessNow();
                        } else {
                            RewardManager.GetInstance().ProcessCurrency(tempJson, false, false);
                        }
                        // Every notice added to systemPushNews_ just above is taken off again
                        // here, so that list never keeps parsed notices. The check against it
                        // earlier in the loop therefore never skips anything, and a notice
                        // arriving twice with the same msgId is handled twice. RemoveAt(Count - 1)
                        // removes the right item only because the Add is the last change to the
                        // list before this line.
                        systemPushNews_.RemoveAt(systemPushNews_.Count - 1); //到这里解析完毕从系统信息里移除掉
                    }
                } else {
                    continue;
                }
            }
            // UpdateMailSort recounts the unread and unreceived totals, so it must run before
            // UpdateNotifUi, which reads those counters.
            UpdateMailSort();
            UpdateNotifUi();
        }

        private void ProcessNow() {
            UIComponent root = UIManager.GetInstance().PeakUIComponent();
            // The dialog is scheduled right away only when the top UI is the base panel. Otherwise
            // it waits for the base_panel_onResume event.
            if (root != null && root.isBasePanel) {
                OnBasePanelEvent();
            }
        }

        public void OnBasePanelEvent() {
            GameManager.GetInstance().StartCoroutine(WaitCreate());
        }

        private IEnumerator WaitCreate() {
            // The one-second wait comes before the check, so the check uses the queue as it is
            // after that second.
            yield return new WaitForSeconds(1f);
            // Only the head of the queue is shown. isCanCreateMarryBox blocks a second dialog
            // until a handler removes the head and sets the flag back to true.
            if (mMarryMaills.Count > 0 && isCanCreateMarryBox) {
                CreatMarriageBox(mMarryMaills[0]);
            }
        }

        private void CreatMarriageBox(JsonValue marryJson) {
            isCanCreateMarryBox = false;
            int uid = marryJson.Get("fromGpId").GetInt();
            string name = marryJson.Get("fromName").GetString();
            int icon = marryJson.Get("fromIcon").GetInt();
            int level = marryJson.Get("fromLevel").GetInt();
            int type = marryJson.Get("type").GetInt();
            if (type == 3021) { //结婚申请

                ConfirmDlg.CreateConfirm(OnAccept, OnRefuse,
                    string.Format(LanguageManager.GetInstance().GetText("apply_propose_tip"), name),
                    LanguageManager.GetInstance().GetText("propose_tip"),
                    LanguageManager.GetInstance().GetText("accept_propose_lab"),
                    LanguageManager.GetInstance().GetText("refuse_propose_lab"));
            } else if (type == 3022) {
                bool isa = (mMarryMaills[0].Get("isAccept").GetInt() == 1);
                if (isa) {
                    MarriedEffectCtr.Create(PlayerInfo.GetInstance().GetName(), name);
                }
                ConfirmDlg dlg = ConfirmDlg.CreateConfirm(
                    (GameObject go) => {
                        mMarryMaills.RemoveAt(0);
                        WriteMarriageJsonToFile();
                        isCanCreateMarryBox = true;
                    },
                    (GameObject go) => {
                        mMarryMaills.RemoveAt(0);
                        WriteMarriageJsonToFile();
                        isCanCreateMarryBox = true;
                    },
                    isa ? string.Format(LanguageManager.GetInstance().GetText("propose_success_tip"), name) : string.Format(LanguageManager.GetInstance().GetText("propose_fail_tip"), name),
                    LanguageManager.GetInstance().GetText("p_r_title_bar_label"),
                    LanguageManager.GetInstance().GetText("dialog_button_enter"),
                    LanguageManager.GetInstance().GetText("dialog_button_enter"));
                dlg.HideInfoCloseBtn();
            } else { //离婚
                ConfirmDlg dlg = ConfirmDlg.CreateConfirm(
                    (GameObject go) => {
                        mMarryMaills.RemoveAt(0);
                        WriteMarriageJsonToFile();
                        isCanCreateMarryBox = true;
                    },
                    (GameObject go) => {
                        mMarryMaills.RemoveAt(0);
                        WriteMarriageJsonToFile();
                        isCanCreateMarryBox = true;
                    },
                    string.Format(LanguageManager.GetInstance().GetText("divorce_msg_tip"), name),
                    LanguageManager.GetInstance().GetText("p_r_title_bar_label"),
                    LanguageManager.GetInstance().GetText("dialog_button_enter"),
                    LanguageManager.GetInstance().GetText("dialog_button_enter"));
                dlg.HideInfoCloseBtn();
            }
        }

        /// <summary>
        /// accept is kept as a field because OnSuccess reads it later to decide whether to apply
        /// the marriage.
        /// </summary>
        int accept = 1;
        private void OnAccept(GameObject go) {
            accept = 1;
            if (MarriageManager.GetInstance().isMarried) {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("propose_fail_for_married"), true);
                mMarryMaills.RemoveAt(0);
                WriteMarriageJsonToFile();
                isCanCreateMarryBox = true;
                accept = 0;
                return;
            }
            // On this path the head entry stays in the queue until OnSuccess or OnFaill removes
            // it, since both still read mMarryMaills[0].
            SocketNetCommand cmd = new SocketNetCommand(28112, OnSuccess, OnFaill);
            cmd.AddField("targetGpId", mMarryMaills[0].Get("fromGpId").GetInt());
            cmd.AddField("isAccept", accept);
            SocketManager.GetInstance().Send(cmd);
        }


        private void OnSuccess(JsonValue json) {
            if (accept == 1) {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("SuccessfulMarriage"), true);
                RewardManager.GetInstance().ProcessCurrency(json, false, false);
                MarriageManager.GetInstance().isMarried = true;
                MarriageManager.GetInstance().mMarriedTime = GameManager.GetInstance().GetCurrentTime();
                MarriageManager.GetInstance().mCouple = mMarryMaills[0].Get("fromGpId").GetInt();
                PlayerInfo.GetInstance().CoupleName_ = mMarryMaills[0].Get("fromName").GetString();
                MarriedEffectCtr.Create(PlayerInfo.GetInstance().GetName(), PlayerInfo.GetInstance().CoupleName_);
                mMarryMaills.RemoveAt(0);
                WriteMarriageJsonToFile();
                isCanCreateMarryBox = true;
                SendType(1);
            }
        }

        /// <summary>
        /// A request is sent only when the title differs. TitleType_ changes only after the server
        /// answers, so a repeat call before then sends again.
        /// </summary>
        private static void SendType(int type) {
            if (PlayerInfo.GetInstance().TitleType_ != type) {
                SocketNetCommand cmd = new SocketNetCommand(20029, (jon) => {
                    PlayerInfo.GetInstance().TitleType_ = type;
                }
                );
                cmd.AddField("type", type);
                SocketManager.GetInstance().Send(cmd);
            }
        }

        private void OnFaill(JsonValue json) {
            if (json.Get("sc").GetInt() == 9602) {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("propose_send_fail_for_target_married"), true);
            } else if (json.Get("sc").GetInt() == 9603) {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("PreposeExpired"), true);
            }
            // Both failure codes and any other code remove the head and let the next dialog
            // appear.
            mMarryMaills.RemoveAt(0);
            WriteMarriageJsonToFile();
            isCanCreateMarryBox = true;
        }

        private void OnRefuse(GameObject go) {

            SocketNetCommand cmd = new SocketNetCommand(28112, (JsonValue json) => {
            });
            cmd.AddField("targetGpId", mMarryMaills[0].Get("fromGpId").GetInt());
            cmd.AddField("isAccept", 0);
            SocketManager.GetInstance().Send(cmd);

            // Refusing removes the entry at once without waiting for the reply. The empty callback
            // ignores the result.
            mMarryMaills.RemoveAt(0);

            WriteMarriageJsonToFile();
            isCanCreateMarryBox = true;
        }
        public void GetGuildSysSuccess(JsonValue json) {
            if (json == null) { return; }
            // Each section of the reply is optional. Only the sections present are applied.
            if (json.Get("eidolonInfo") != null && !json.Get("eidolonInfo").IsNull())//may all be null, beware
            {
                EidolonManager.GetInstance().NetLoadInfo(json);
            }
            if (json.Get("hero") != null && !json.Get("hero").IsNull()) {
                HeroInfo heroInfo = new HeroInfo(json);
                HeroManager.GetInstance().HeroInfoPropChange(heroInfo);
            }

            GuildManager.GetInstance().OnGetGuildSkillInfoSuccess(json);
            AttackTeamInfo attackTeamInfo = new AttackTeamInfo();
            attackTeamInfo.Init(json, true);

            BasicWidgetFactory.GetInstance().CreateWeakTip(LanguageManager.GetInstance().GetText("guild_change"), true);
        }

        #endregion
        #region UI update handler
        /// <summary>
        /// 红点提示
        /// </summary>
        public void UpdateNotifUi() {
            bool systemMail = systemMails_.Count > 0 ? true : false;
            bool showRedIcon = noReadSystemBackstageMailCount_ > 0 || noReadSystemMailCount_ > 0 ||
                noReadPersonMailCount_ > 0 || noGetSystemMailCount_ > 0 || noGetSystemBackstageMailCount_ > 0 ? true : false;
            // The badge is broadcast only when the base panel exists. Otherwise this call changes
            // nothing.
            if (BasePanelController.GetInstance() != null) {
                EventNotificationCenter.GetInstance().Broadcast<int, bool, bool>("disappear_and_iconNotif", 10007, true, showRedIcon);
            }
        }

        private static bool equalWithMailId(MailInfo mailInfo) {
            return mailInfo.mailId == searchMailId;
        }

        public void SendReadMailRequest(MailInfo inMailInfo) {
            // Mail already read sends nothing. The local flag is set only after the server
            // replies.
            if (inMailInfo.isRead == true) {
                return;
            }

            SocketNetCommand cmd = new SocketNetCommand(22103, (JsonValue json) => {
                BJDebug.Log("已读：" + inMailInfo.title);
                SetReadMail(inMailInfo);
                // The list, its unread counts and the badge follow, as after a take or a delete.
                UpdateMailSort();
                SaveMailData();
            });
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            cmd.AddField("msgId", inMailInfo.mailId);
            SocketManager.GetInstance().Send(cmd);
        }

        public void SetReadMail(MailInfo inMailInfo) {
            searchMailId = inMailInfo.mailId;
            MailInfo mailInfo = null;
            if (inMailInfo.mailType == MailInfo.MailType.SystemBackstageMail) {
                mailInfo = systemBackstageMails_.Find(equalWithMailId);
            } else if (inMailInfo.mailType == MailInfo.MailType.SystemMail) {
                mailInfo = systemMails_.Find(equalWithMailId);
            } else if (inMailInfo.mailType == MailInfo.MailType.PersonalMail) {
                mailInfo = personalMails_.Find(equalWithMailId);
            }
            if (mailInfo != null) {
                mailInfo.isRead = true;
            }
        }

        public void SetRecvMail(MailInfo inMailInfo) {
            searchMailId = inMailInfo.mailId;
            MailInfo mailInfo = null;
            if (inMailInfo.mailType == MailInfo.MailType.SystemBackstageMail) {
                mailInfo = systemBackstageMails_.Find(equalWithMailId);
            } else if (inMailInfo.mailType == MailInfo.MailType.SystemMail) {
                mailInfo = systemMails_.Find(equalWithMailId);
            } else if (inMailInfo.mailType == MailInfo.MailType.PersonalMail) {
                mailInfo = personalMails_.Find(equalWithMailId);
            }

            // Only mail with an attachment is marked received, and it is marked read at the same
            // time.
            if (mailInfo != null && mailInfo.hasAttachment) {
                mailInfo.isRead = true;
                mailInfo.isRecv = true;
            }
        }

        /// <summary>
        /// The order is unread first, then mail with an attachment, then unreceived attachments,
        /// then newer mailTime. Ties return 0.
        /// </summary>
        public int SystemMailSortCompare(MailInfo x, MailInfo y) {
            if (x.isRead == false && y.isRead == true) {
                return -1;
            } else if (x.isRead == y.isRead) {
                if (x.hasAttachment == true && y.hasAttachment == false) {
                    return -1;
                } else if (x.hasAttachment == y.hasAttachment) {
                    if (x.hasAttachment == true && y.hasAttachment == true) {
                        if (x.isRecv == false && y.isRecv == true) {
                            return -1;
                        } else if (x.isRecv == true && y.isRecv == false) {
                            return 1;
                        }
                    }
                    if (x.isRead == y.isRead) {
                        return y.mailTime.CompareTo(x.mailTime);
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Unread mail comes first, then newer mailTime. Equal items return 0.
        /// </summary>
        public int PersonMailSortCompare(MailInfo x, MailInfo y) {
            if (x.isRead == false && y.isRead == true) {
                return -1;
            } else if (x.isRead == y.isRead) {
                return y.mailTime.CompareTo(x.mailTime);
            }
            return 1;
        }

        public void UpdateMailSort() {
            systemMails_.Sort(SystemMailSortCompare);
            systemBackstageMails_.Sort(SystemMailSortCompare);
            personalMails_.Sort(PersonMailSortCompare);

            UpdateNoReadMailCount();
            EventNotificationCenter.GetInstance().Broadcast(MailEvent.MAIL_DATA_UPDATE);
        }
        #endregion
        #region seriverTime

        /// <summary>
        /// The three lists are sorted in place by mailTime, newest first. This replaces the
        /// UpdateMailSort order until the next sort.
        /// </summary>
        private void SetLastSendTime() {
            long lastTime = 0;
            if (personalMails_.Count > 0) {
                List<MailInfo> personLList = personalMails_;
                personLList.Sort(MailTimeSort);
                // The value taken is createTime of the first item after sorting by mailTime. If
                // all lists are empty, the current time is used instead.
                lastTime = personLList[0].createTime;
            }
            if (systemBackstageMails_.Count > 0) {
                List<MailInfo> serBackStageList = systemBackstageMails_;
                serBackStageList.Sort(MailTimeSort);
                if (lastTime < serBackStageList[0].createTime) {
                    lastTime = serBackStageList[0].createTime;
                }
            }
            if (systemMails_.Count > 0) {
                List<MailInfo> SerList = systemMails_;
                SerList.Sort(MailTimeSort);
                if (lastTime < SerList[0].createTime) {
                    lastTime_ = SerList[0].createTime;
                } else
                    lastTime_ = lastTime;
            } else if (lastTime != 0) {
                lastTime_ = lastTime;
            } else {
                lastTime_ = GameManager.GetInstance().GetCurrentTime();
            }

        }

        private int MailTimeSort(MailInfo x, MailInfo y) {
            return y.mailTime.CompareTo(x.mailTime);
        }

        public long GetLastSendTime() {
            return lastTime_;
        }
        #endregion

        public void SetClearSelectMailIndex(bool val) {
            isClear = val;
        }

        public bool GetClearSelecMailIndex() {
            return isClear;
        }


    }
}
