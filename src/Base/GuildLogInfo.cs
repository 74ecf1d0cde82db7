using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// One entry of the guild log, read from the server's log list or from the local log file
	/// (ToJson writes the same fields back).
	/// </summary>
	public class GuildLogInfo
	{
		public GuildLogType logType;
		public int createAt;
		public string name;
		public int DevoteId;
		public List<string> Args = new List<string>();
		public bool isShowDate;

		public GuildLogInfo(JsonValue json)
		{
			logType = (GuildLogType)json.Get("type").GetInt();
			createAt = json.Get("createAt").GetInt();
			name = json.Get("name").GetString();
			DevoteId = json.Get("devoteId").GetInt();
			JsonValue args = json.Get("args");
			for (int i = 0; i < args.GetLength(); ++i)
			{
				Args.Add(args.Get(i).GetString());
			}
		}

		public void SetIsShowDate(bool isShow)
		{
			isShowDate = isShow;
		}

		/// <summary>
		/// The language key of the entry's text: the log_* key of its type.
		/// </summary>
		public string GetLanguageKeyFromType()
		{
			GuildLanguageString str = GuildLanguageString.GetInstance();
			string[] keys = {
				str.log_president_change, str.log_vicepresident_change, str.log_member_change, str.log_new_member,
				str.log_kickedout, str.log_quit, str.log_devote, str.log_update, str.log_apply_limit_change
			};
			int index = (int)logType - 1;
			return index >= 0 && index < keys.Length ? keys[index] : string.Empty;
		}

		public JsonValue ToJson()
		{
			JsonValue json = new JsonValue();
			json.Add("type", (int)logType);
			json.Add("createAt", createAt);
			json.Add("name", name);
			json.Add("devoteId", DevoteId);
			JsonValue args = JsonValue.Array();
			for (int i = 0; i < Args.Count; ++i)
			{
				args.Add(Args[i]);
			}
			json.Add("args", args);
			return json;
		}
	}
}
