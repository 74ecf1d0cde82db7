/// <summary>
/// One guild row of a ranking, filled from JSON by Init; areaId 3 and name "Foo" become the display
/// name "S3.Foo".
/// </summary>
public class GuildBattleRankInfo
{
	public int rank{get;set;}
	public int logo{get;set;}
	public string name{get;set;}
	public string president{get;set;}
	public int activeScore{ get; set; }

	public void Init(JsonValue json)
	{
		rank = json.Get ("rank").GetInt ();
		name = "S" + json.Get ("areaId").GetInt () + "." + json.Get ("name").GetString ();
		logo = json.Get ("logo").GetInt ();
		president = json.Get ("lordName").GetString ();
		activeScore = json.Get ("activeScore").GetInt ();
	}
}
