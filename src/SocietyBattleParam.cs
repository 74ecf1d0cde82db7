/*
 * Loads society battle settings from the "GameConfigSocietyBattleParam" JSON config at
 * construction. The root is an array of key/value nodes; these are first gathered into a map by
 * key and then read field by field. If the load or its root gives null, the constructor returns
 * early and every field stays 0.
 */
using UnityEngine;

public class SocietyBattleParam
{
	public int guildBattleShieldTime;
	public int guildFortMaxTeamCount;
	public int guildReliveCdTime;
	public int guildReliveCount;
	public int refreshGuildScoreTime;
	public int refreshMapStateTime;
	public int societyBattleLogMaxSize;
	public int societyBattleScoreRefreshDelay;
	public int societyKillRankMaxSize;

	public int rsD,rsH,rsM;
	public int reD,reH,reM;
	public int beginDay,beginHour,beginMin;
	public int endDay,endHour,endMin;
	
	public SocietyBattleParam()
	{
		JsonValue json = null;
		if(BJUtility.LoadJsonConfig("GameConfigSocietyBattleParam") != null)
		{
			json = BJUtility.LoadJsonConfig("GameConfigSocietyBattleParam").Get("root");
		}
		
		if (json == null)
			return;
		
		JsonValue configMap = new JsonValue();
		for (int i = 0; i < json.GetLength(); i++)
		{
			JsonValue node = json.Get(i);
			string key = node.Get("key").GetString();
			string originalValue = node.Get("value").GetString();
			// Stores the value node itself, not the string read above, so each later Get can read
			// it as an int or as a string.
			configMap.Add( key, node.Get("value") );
		}

		// guildBattleTimeInfo holds a JSON string of four [day, hour, minute] triples, read in
		// order into the rs, re, begin and end fields. For example, a first triple of [1,20,0]
		// gives rsD=1, rsH=20 and rsM=0.
		JsonValue timeSet = JsonUtility.ToObjectFromJS( configMap.Get("guildBattleTimeInfo").GetString());

		// With any other length, none of the twelve time fields is set and they all stay 0.
		if( timeSet.GetLength() == 4 )
		{
			rsD = timeSet.Get(0).Get(0).GetInt();
			rsH = timeSet.Get(0).Get(1).GetInt();
			rsM = timeSet.Get(0).Get(2).GetInt();
			reD = timeSet.Get(1).Get(0).GetInt();
			reH = timeSet.Get(1).Get(1).GetInt();
			reM = timeSet.Get(1).Get(2).GetInt();
			beginDay = timeSet.Get(2).Get(0).GetInt();
			beginHour = timeSet.Get(2).Get(1).GetInt();
			beginMin = timeSet.Get(2).Get(2).GetInt();
			endDay = timeSet.Get(3).Get(0).GetInt();
			endHour = timeSet.Get(3).Get(1).GetInt();
			endMin = timeSet.Get(3).Get(2).GetInt();
		}

		guildBattleShieldTime = configMap.Get("guildBattleShieldTime").GetInt();
		guildFortMaxTeamCount = configMap.Get("guildFortMaxTeamCount").GetInt();
		guildReliveCdTime = configMap.Get("guildReliveCdTime").GetInt();
		guildReliveCount = configMap.Get("guildReliveCount").GetInt();
		refreshMapStateTime = configMap.Get("refreshMapStateTime").GetInt();
		societyBattleLogMaxSize = configMap.Get("societyBattleLogMaxSize").GetInt();
		societyBattleScoreRefreshDelay = configMap.Get("societyBattleScoreRefreshDelay").GetInt();
		societyKillRankMaxSize = configMap.Get("societyKillRankMaxSize").GetInt();
		refreshGuildScoreTime = configMap.Get("refreshGuildScoreTime").GetInt();
	}
}
