/*
 * Holds one chat message and moves it between JSON and the rest of the chat code. Init fills the
 * fields from server JSON, builds a ChatterInfo from the sender fields and marks the message
 * unread. ToJson writes the same keys back. Messages order by time and match by id. GetTimeStr
 * picks either a clock time or a days-ago text, and ToFriendInfo turns the sender into a
 * FriendInfo.
 */
using System;
using UnityEngine;

public class ChatInfo : IComparable<ChatInfo>, IEquatable<ChatInfo>
{
	private string id_ = string.Empty;

	private string fromGpId_ = string.Empty;

	private string fromName_ = string.Empty;

	private string toGpId_ = string.Empty;

	private string toName_ = string.Empty;

	private string content_ = string.Empty;

	private ChatType chatType_;

	private int fromLevel_;

	private int fromIcon_;

	private long time_;

	private bool isRead_;

	/// <summary>
	/// isTranslated means a translation exists, while isShowTs separately tracks whether it is
	/// shown, so the view can toggle it without losing the text.
	/// </summary>
	private bool isTranslated;

	private bool isShowTs;

	/// <summary>
	/// Built once in Init from the sender fields; the later setters on this message do not update
	/// it.
	/// </summary>
	private ChatterInfo chatter_;

	private string areaName_ = string.Empty;

	private string tsContent_ = string.Empty;

	public void Init(JsonValue jsonData)
	{
		this.id_ = jsonData.Get("id").GetString();
		this.fromGpId_ = jsonData.Get("fromGpId").GetString();
		this.fromName_ = jsonData.Get("fromName").GetString();
		this.toGpId_ = jsonData.Get("toGpId").GetString();
		this.toName_ = jsonData.Get("toName").GetString();
		// Content is unescaped on read and escaped again in ToJson, so the stored form stays
		// escaped.
		this.content_ = JsonUtility.UnEscapeJavascriptString(jsonData.Get("content").GetString());
		this.chatType_ = (ChatType)jsonData.Get("type").GetInt();
		this.fromLevel_ = jsonData.Get("fromLevel").GetInt();
		this.fromIcon_ = jsonData.Get("fromIcon").GetInt();
		this.time_ = jsonData.Get("time").GetLong();
		this.areaName_ = jsonData.Get("areaName").GetString();
		// A tsContent key, even an empty one, marks the message as translated and shows the
		// translation by default.
		if (jsonData.HasKey("tsContent"))
		{
			this.isTranslated = true;
			this.tsContent_ = jsonData.Get("tsContent").GetString();
			this.isShowTs = true;
		}
		this.chatter_ = new ChatterInfo();
		this.chatter_.SetGpId(this.fromGpId_);
		this.chatter_.SetName(this.fromName_);
		this.chatter_.SetLevel(this.fromLevel_);
		this.chatter_.SetIcon(this.fromIcon_);
		this.chatter_.SetChatType(this.chatType_);
		// Every Init starts the message unread, including a reload of a saved copy, since ToJson
		// does not write this flag.
		this.isRead_ = false;
	}

	public void SetID(string val)
	{
		this.id_ = val;
	}

	public string GetID()
	{
		return this.id_;
	}

	public void SetFromGpId(string val)
	{
		this.fromGpId_ = val;
	}

	public string GetFromGpId()
	{
		return this.fromGpId_;
	}

	public void SetFromName(string val)
	{
		this.fromName_ = val;
	}

	public string GetFromName()
	{
		return this.fromName_;
	}

	public void SetToGpId(string val)
	{
		this.toGpId_ = val;
	}

	public string GetToGpId()
	{
		return this.toGpId_;
	}

	public void SetToName(string val)
	{
		this.toName_ = val;
	}

	public string GetToName()
	{
		return this.toName_;
	}

	public void SetContent(string val)
	{
		this.content_ = val;
	}

	public string GetContent()
	{
		return this.content_;
	}

	public void SetChatType(ChatType val)
	{
		this.chatType_ = val;
	}

	public ChatType GetChatType()
	{
		return this.chatType_;
	}

	public void SetFromLevel(int val)
	{
		this.fromLevel_ = val;
	}

	public int GetFromLevel()
	{
		return this.fromLevel_;
	}

	public void SetFromIcon(int val)
	{
		this.fromIcon_ = val;
	}

	public int GetFromIcon()
	{
		return this.fromIcon_;
	}

	public void SetTime(long val)
	{
		this.time_ = val;
	}

	public long GetTime()
	{
		return this.time_;
	}

	public int CompareTo(ChatInfo other)
	{
		// Sorts oldest first by subtracting times.
		return (int)(this.GetTime() - other.GetTime());
	}

	public bool Equals(ChatInfo b)
	{
		// Equality looks at the id only, so two copies of the same message match even if other
		// fields differ.
		return this.GetID() == b.GetID();
	}

	public string GetTimeStr()
	{
		DateTime messageTime = BJUtility.ToDataTimeSec(this.time_).ToLocalTime();
		DateTime now = BJUtility.ToDataTimeSec(GameManager.GetInstance().GetCurrentTime()).ToLocalTime();
		// Subtracting the seconds past local midnight gives the start of the message's day, and
		// the same is done for now. E.g. a message at 23:00 seen at 01:00 the next day gives day
		// starts 86400 seconds apart, so Days is 1 and the days-ago text is shown.
		long messageDayStart = this.time_ - (long)(messageTime.Hour * 3600 + messageTime.Minute * 60 + messageTime.Second);
		long seconds = GameManager.GetInstance().GetCurrentTime() - (long)(now.Hour * 3600 + now.Minute * 60 + now.Second) - messageDayStart;
		TimeSpan timeSpan = TimeSpan.FromSeconds((double)seconds);
		if (timeSpan.Days > 0)
		{
			return string.Format(LanguageManager.GetInstance().GetText("guild_day_ago"), timeSpan.Days);
		}
		// Messages from the current local day show only their clock time.
		return messageTime.ToString("HH:mm");
	}

	public bool IsRead()
	{
		return this.isRead_;
	}

	public void SetRead()
	{
		this.isRead_ = true;
	}

	public ChatterInfo GetChatter()
	{
		return this.chatter_;
	}

	public string GetAreaName()
	{
		return this.areaName_;
	}

	public JsonValue ToJson()
	{
		JsonValue jsonValue = new JsonValue();
		jsonValue.Add("id", this.id_);
		jsonValue.Add("fromGpId", this.fromGpId_);
		jsonValue.Add("fromName", this.fromName_);
		jsonValue.Add("toGpId", this.toGpId_);
		jsonValue.Add("toName", this.toName_);
		jsonValue.Add("content", JsonUtility.EscapeJavascriptString(this.content_));
		jsonValue.Add("type", (int)this.chatType_);
		jsonValue.Add("fromLevel", this.fromLevel_);
		jsonValue.Add("fromIcon", this.fromIcon_);
		jsonValue.Add("time", this.time_);
		jsonValue.Add("areaName", this.areaName_);
		if (this.isTranslated)
		{
			jsonValue.Add("tsContent", this.tsContent_);
		}
		return jsonValue;
	}

	public FriendInfo ToFriendInfo()
	{
		JsonValue jsonValue = new JsonValue();
		jsonValue.Add("gpId", this.fromGpId_);
		jsonValue.Add("icon", this.fromIcon_);
		jsonValue.Add("level", this.fromLevel_);
		jsonValue.Add("name", this.fromName_);
		// The sender id must be a numeric string, since int.Parse throws otherwise.
		jsonValue.Add("isFriend", FriendManager.GetInstance().IsFrienByGpid(int.Parse(this.fromGpId_)));
		return new FriendInfo(jsonValue);
	}

	public bool GetIsTranslated()
	{
		return this.isTranslated;
	}

	public void SetIsTranslated()
	{
		this.isTranslated = true;
	}

	public bool GetIsShowTranslate()
	{
		return this.isShowTs;
	}

	public void SetIsShowTs(bool isShow)
	{
		this.isShowTs = isShow;
	}

	public string GetTSContent()
	{
		return this.tsContent_;
	}

	public void SetTSContent(string c)
	{
		this.tsContent_ = c;
	}
}
