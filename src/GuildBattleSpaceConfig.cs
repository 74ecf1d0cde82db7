/*
 * Builds one battle space entry from JSON: id, name and the rank range. mapInfo arrives as a
 * string that is parsed into a nested array and copied row by row into lists of ints.
 */
using System.Collections.Generic;

public class GuildBattleSpaceConfig
{
	public int id;
	public string name;
	public int rankBegin;
	public int rankEnd;
	public List<List<int>> mapInfo;

	public GuildBattleSpaceConfig(JsonValue json)
	{
		this.id = json.Get("id").GetInt();
		this.name = json.Get("name").GetString();
		this.rankBegin = json.Get("rankBegin").GetInt();
		this.rankEnd = json.Get("rankEnd").GetInt();

		this.mapInfo = new List<List<int>>();

		JsonValue mapJson = JsonUtility.ToObjectFromJS(json.Get("mapInfo").GetString());

		// An empty parsed array leaves mapInfo as an empty list, never null.
		for (int i = 0;i<mapJson.GetLength();i++) {
			List<int> once = new List<int> ();
			for (int j = 0; j < mapJson.Get (i).GetLength (); j++) {
				once.Add (mapJson.Get (i).Get (j).GetInt ());
			}
			mapInfo.Add (once);
		}
	}

}
