namespace Phantom
{
	/// <summary>
	/// What unlocks a navigation step: a hero level and a passed story (0 for none).
	/// </summary>
	public class NavConditionConfig
	{
		public int level;
		public int storyId;

		public NavConditionConfig(JsonValue json)
		{
			level = json.Get("level").GetInt();
			storyId = json.Get("storyId").GetInt();
		}
	}
}
