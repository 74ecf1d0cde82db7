namespace Base
{
    /// <summary>
    /// One mail or notice as the server sends it. The record's "type" gives its kind: below 1000 a
    /// system mail, below 2000 a backstage system mail, below 3000 a player's mail, from 3000 a
    /// notice. ToJson gives the record back, with the read and received flags as they are now, so
    /// the mail cache reloads like a fresh reply.
    /// </summary>
    public class MailInfo
    {
        public enum MailType
        {
            SystemMail,
            SystemBackstageMail,
            PersonalMail,
            SystemPushNews,
        }

        public string mailId;
        public MailType mailType;
        public string title;
        public string contentDes;
        public int fromUid;
        public long createTime;
        public long mailTime;
        public bool hasAttachment;
        public bool isRead;
        public bool isRecv;

        private JsonValue mJson;

        public MailInfo(JsonValue json)
        {
            mJson = json;
            mailId = JsonUtility.GetString(json, "msgId", string.Empty);
            int type = JsonUtility.GetInt(json, "type", 0);
            if (type < 1000)
            {
                mailType = MailType.SystemMail;
            }
            else if (type < 2000)
            {
                mailType = MailType.SystemBackstageMail;
            }
            else if (type < 3000)
            {
                mailType = MailType.PersonalMail;
            }
            else
            {
                mailType = MailType.SystemPushNews;
            }
            title = JsonUtility.GetString(json, "title", string.Empty);
            contentDes = JsonUtility.GetString(json, "content", string.Empty);
            fromUid = JsonUtility.GetInt(json, "fromGpId", 0);
            createTime = JsonUtility.GetLong(json, "createTime", 0);
            mailTime = JsonUtility.GetLong(json, "mailTime", createTime);
            RewardInfo reward = new RewardInfo(json);
            hasAttachment = reward.GetItems().Count > 0 || reward.GetHeroEquipmentItems().Count > 0 || reward.GetEidolonItems().Count > 0;
            isRead = JsonUtility.GetBoolean(json, "isRead", false);
            isRecv = JsonUtility.GetBoolean(json, "isRecv", false);
        }

        public JsonValue ToJson()
        {
            mJson.Add("isRead", isRead);
            mJson.Add("isRecv", isRecv);
            return mJson;
        }
    }
}
