/*
 * Holds one fate link for an eidolon. tEidolonIds is a JSON array string that Init parses with
 * Json.NET into a list of target ids.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class EidolonFateInfo
{
	public int eidolonId { get; set; }
	public string desc { get; set; }
	public int fateId { get; set; }
	public string tEidolonIds { get; set; }

	[JsonIgnore]
	private List<int> tEidolonIdArray;

	public EidolonFateInfo ()
	{
	}

	public void Init ()
	{
		this.tEidolonIdArray = JsonConvert.DeserializeObject<List<int>> (this.tEidolonIds);
	}

	/// <summary>
	/// Null until Init has run.
	/// </summary>
	public List<int> GetTEidolonIdArray ()
	{
		return this.tEidolonIdArray;
	}

	public int GetEidolonID ()
	{
		return this.eidolonId;
	}

	public int GetFateId ()
	{
		return this.fateId;
	}

	public string GetDesc ()
	{
		return this.desc;
	}

	public string GetTEidolonIds ()
	{
		return this.tEidolonIds;
	}
}
