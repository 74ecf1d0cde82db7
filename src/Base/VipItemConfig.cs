namespace Base
{
	/// <summary>
	/// One privilege of a VIP level: its text key and the value put into that text.
	/// </summary>
	public class VipItemConfig
	{
		public int level;
		public string descKey;
		public string value;

		public VipItemConfig(JsonValue json)
		{
			level = json.Get("level").GetInt();
			descKey = json.Get("desc").GetString();
			value = json.Get("value").GetString();
		}

		public string GetDesc()
		{
			return string.Format(LanguageManager.GetInstance().GetText(descKey), value);
		}
	}
}
