using Phantom;

namespace Base
{
	/// <summary>
	/// A row of the navigation path table: the panels to open in turn (path), the kind of button
	/// that leads there, and the condition that unlocks it.
	/// </summary>
	public class NavigationStepData
	{
		public int id;
		public int btnType;
		public JsonValue path;
		public NavConditionConfig conditionConfig;

		public NavigationStepData(JsonValue json)
		{
			id = json.Get("id").GetInt();
			btnType = json.Get("btnType").GetInt();
			path = json.Get("path");
			conditionConfig = new NavConditionConfig(json.Get("condition"));
		}
	}
}
