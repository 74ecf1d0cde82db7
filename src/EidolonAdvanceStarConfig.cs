/*
 * Holds the cost and level limit for raising one eidolon to a given star and step, keyed as
 * "eidolonId_star".
 */
using System.Collections.Generic;

public class EidolonAdvanceStarConfig
{

	public int eidolonId { get;set; }
	public int star{ get; set; }
	public int step{ get; set; }
	public int levelLimit{ get; set; }
	public List<KnapsackItem> costInfo { get;set; }

	public EidolonAdvanceStarConfig ()
	{
	}

	public void Init()
	{
		if (costInfo == null) {
			costInfo = new List<KnapsackItem> ();
		}
	}

	public int GetId ()
	{
		return eidolonId;
	}

	public int GetStar ()
	{
		return star;
	}

	public int GetStep ()
	{
		return step;
	}

	public List<KnapsackItem> GetCostInfo ()
	{
		return costInfo;
	}

	public string GetKeyFormat ()
	{
		return eidolonId + "_" + star;
	}
	public int GetLevelLimit ()
	{
		return levelLimit;
	}

	/// <summary>
	/// Returns the first cost entry whose item type is t, or null if there is none. Init must have
	/// run if costInfo could still be null.
	/// </summary>
	public KnapsackItem GetCostItem (int t)
	{
		KnapsackItem item = null;
		foreach (KnapsackItem current in this.costInfo) {
			if (current.GetItemType () == t) {
				item = current;
				break;
			}
		}
		return item;
	}
}
