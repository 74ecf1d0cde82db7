/*
 * One level row of a gift: its level, prop type, strengthen amount, name key and cost list. Init
 * swaps a null cost list for an empty one.
 */
using System.Collections.Generic;

public class EidolonGiftPropConfig
{
	public EidolonGiftPropConfig()
	{
	}

	public void Init ()
	{
		if (costInfo == null) {
			costInfo = new List<KnapsackItem> ();
		}
	}

	public int level { get; set; }
	public int propType { get; set; }
	public int strengthen { get; set; }
	public List<KnapsackItem> costInfo { get; set; }
	public string nameKey { get; set;}

	public string GetNmaeKey ()
	{
		return this.nameKey;
	}
	
	public int GetLevel ()
	{
		return this.level;
	}

	public int GetPropType ()
	{
		return this.propType;
	}
		
	public int GetStrengthen ()
	{
		return this.strengthen;
	}

	public List<KnapsackItem> GetCostInfo ()
	{
		return this.costInfo;
	}

}
