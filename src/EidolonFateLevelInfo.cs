/*
 * Per-level data for a fate: a rune step, a packed star/step value and a map of strengthen
 * amounts.
 */
using System.Collections.Generic;
using System.Linq;

public class EidolonFateLevelInfo
{
	public int fateId { get; set; }
	public int fateLevel { get; set; }
	public int runeStep { get; set; }
	public int starStep { get; set; }
	public Dictionary<string, int> strengthenInfo { get; set; }
    private string firstKey = string.Empty;

    public EidolonFateLevelInfo ()
	{
	}

	public void Init()
	{
		if (strengthenInfo == null) {
			strengthenInfo = new Dictionary<string, int> ();
		}
        if (strengthenInfo.Count > 0)
        {
            // Takes the first key in the dictionary's enumeration order. It stays an empty string
            // when there are no entries.
            firstKey = strengthenInfo.Keys.ToArray()[0];
        }
	}

    public string strengthenInfoFirstKey()
    {
        return firstKey;
    }

    public int GetFateId ()
	{
		return this.fateId;
	}

	public int GetFateLevel ()
	{
		return this.fateLevel;
	}

	public Dictionary<string, int> GetStrengthenInfo ()
	{
		return this.strengthenInfo;
	}

	public int GetRuneStep ()
	{
		return this.runeStep;
	}
	public int GetStarStep ()
	{
		// starStep packs star times 1000 plus step. For 3005 this returns step 5, and GetStar
		// returns star 3.
		return this.starStep%1000;
	}
	public int GetStar ()
	{
		return this.starStep/1000;
	}
}
