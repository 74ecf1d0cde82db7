// The stand-in server's lineup swaps (client: Base.EidolonHandBookItemController.SendChangeEquip):
// companion charactorId2 takes the place of charactorId1 in the role's attack teams (a swap, so
// one already placed trades places), and their medals trade owners. Both answer the two
// companions' records ("changeEidolons"); the team swap also answers the new "attackTeams".
// The embattle panel (client: Base.EmbattleUIController.OnSave, code chosen here) saves attack team
// "index" as "team": its slots' units (0 an empty slot), the hero among them, each unit owned and
// placed once; it answers the new "attackTeams".
using System.Linq;
using Newtonsoft.Json.Linq;

public partial class CommandTable
{
    [Command(29814)]
    private JObject SwapMedals(JObject fields)
    {
        JObject profile = Profile(fields);
        JArray swapped = Swapped(profile, fields);
        if (swapped == null)
        {
            return Status(NO_EIDOLON);
        }
        int id1 = (int)fields["charactorId1"];
        int id2 = (int)fields["charactorId2"];
        foreach (JObject medal in (profile["medals"] ?? new JArray()).Children<JObject>())
        {
            int owner = (int?)medal["eidolonId"] ?? 0;
            medal["eidolonId"] = owner == id1 ? id2 : owner == id2 ? id1 : owner;
        }
        return new JObject { { "changeEidolons", swapped } };
    }

    [Command(25025)]
    private JObject SaveEmbattle(JObject fields)
    {
        JObject profile = Profile(fields);
        JArray teams = profile == null ? null : (JArray)profile["attackTeams"];
        JArray team = fields["team"] as JArray;
        int index = (int?)fields["index"] ?? -1;
        if (teams == null || team == null || index < 0 || index >= teams.Count || team.Count != teams[index].Count())
        {
            return Status(BAD_FIELDS);
        }
        int[] units = team.Select(u => (int)u).Where(u => u != 0).ToArray();
        int heroId = (int)profile["hero"]["heroId"];
        if (!units.Contains(heroId) || units.Distinct().Count() != units.Length)
        {
            return Status(BAD_TEAMS);
        }
        JArray owned = (JArray)profile["eidolonInfo"] ?? new JArray();
        if (units.Any(u => u != heroId && !owned.Children<JObject>().Any(e => (int)e["eidolonId"] == u)))
        {
            return Status(NO_EIDOLON);
        }
        teams[index] = new JArray(team.Select(u => (int)u));
        return new JObject { { "attackTeams", teams.DeepClone() } };
    }

    [Command(25024)]
    private JObject SwapEidolons(JObject fields)
    {
        JObject profile = Profile(fields);
        JArray swapped = Swapped(profile, fields);
        if (swapped == null)
        {
            return Status(NO_EIDOLON);
        }
        int id1 = (int)fields["charactorId1"];
        int id2 = (int)fields["charactorId2"];
        JArray teams = (JArray)profile["attackTeams"] ?? new JArray();
        if (!teams.Any(t => t.Any(u => (int)u == id1)))
        {
            return Status(BAD_FIELDS);
        }
        foreach (JArray team in teams)
        {
            for (int i = 0; i < team.Count; i++)
            {
                int unit = (int)team[i];
                team[i] = unit == id1 ? id2 : unit == id2 ? id1 : unit;
            }
        }
        return new JObject { { "attackTeams", teams.DeepClone() }, { "changeEidolons", swapped } };
    }

    // The records of the two companions (without what the server keeps for itself), or null when
    // the role doesn't own both.
    private static JArray Swapped(JObject profile, JObject fields)
    {
        if (profile == null || fields["charactorId1"] == null || fields["charactorId2"] == null)
        {
            return null;
        }
        JArray records = new JArray();
        foreach (int id in new[] { (int)fields["charactorId1"], (int)fields["charactorId2"] })
        {
            JObject eidolon = (profile["eidolonInfo"] ?? new JArray()).Children<JObject>().FirstOrDefault(e => (int)e["eidolonId"] == id);
            if (eidolon == null)
            {
                return null;
            }
            JObject record = (JObject)eidolon.DeepClone();
            record.Remove("spent");
            records.Add(record);
        }
        return records;
    }
}
