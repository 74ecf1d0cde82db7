/*
 * Holds the player's grapple state parsed from a server json: rank, score, battle counts, timers,
 * logs, rankings and the attack setup. The constructor reads everything once. InitFightingInfo can
 * later replace only the attack teams, dragon, buffs and member data, as the ready screen does
 * after a team change. Other screens read the state through the getters.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Base
{
	public class GrappleInfo
	{
		private int rank;
		private int score;
		private int topRank;
		private int battleCount;
		private long remainTime;
		private int hasBuyCount;
		private long fightRecoverTime;
		private int streakNum;
		private JsonValue fightingLogs;
		private JsonValue attackTeam;
		private int attackDragonId;
		private List<int> attackBuffs = new List<int>();
		private JsonValue ranks;
		private JsonValue memberInfoJ;

		public GrappleInfo (JsonValue json)
		{
			rank = json.Get ("rank").GetInt ();
			score = json.Get ("score").GetInt ();
			topRank = json.Get ("myTopRank").GetInt ();
			battleCount = json.Get ("battleTimes").GetInt ();
			remainTime = json.Get ("remaindTime").GetLong ();
			hasBuyCount = json.Get ("hasBuyTimes").GetInt ();
			fightRecoverTime = json.Get ("fightingRecoverTime").GetLong ();
			streakNum = json.Get ("streakingNum").GetInt ();
			fightingLogs = json.Get ("fightingLogs");
			ranks = json.Get ("ranks");
			InitFightingInfo(json.Get("fightingInfo"));
		}

		/// <summary>
		/// attackTeams stays as json with one entry per team, and attackBuffs is rebuilt as a new
		/// list from the attackBuff array.
		/// </summary>
		public void InitFightingInfo(JsonValue json)
		{
			attackTeam = json.Get ("attackTeams");
			attackDragonId = json.Get ("attackDragonId").GetInt ();
			attackBuffs = GetAttackBuffs (json.Get("attackBuff"));
			memberInfoJ = json.Get ("memberInfoJo");
		}

		private List<int> GetAttackBuffs(JsonValue json)
		{
			List<int> list = new List<int> ();
			for (int i = 0; i < json.GetLength (); i++)
				list.Add (json.Get (i).GetInt ());
			return list;
		}

		public int GetRank()
		{
			return rank;
		}

		/// <summary>
		/// Clamps a negative stored score to 0 and keeps the clamped value, so -5 becomes 0 for
		/// this call and later ones.
		/// </summary>
		public int GetScore()
		{
			score = score >= 0 ? score : 0;
			return score;
		}

		public int GetTopRank()
		{
			return topRank;
		}

		public int GetBattleCount()
		{
			return battleCount;
		}

		public void SetBattleCount(int count)
		{
			battleCount = count;
		}

		public long GetRemainTime()
		{
			return remainTime;
		}

		public int GetHasBuyCount()
		{
			return hasBuyCount;
		}

		/// <summary>
		/// Adds one to the bought count on each call, without taking a value.
		/// </summary>
		public void SetHasBuyCount()
		{
			hasBuyCount++;
		}

		public long GetRecoverTime()
		{
			return fightRecoverTime;
		}

		public int GetStreakNum()
		{
			return streakNum;
		}

		public JsonValue GetFightingLogs()
		{
			return fightingLogs;
		}

		public JsonValue GetAttackTeam()
		{
			return attackTeam;
		}

		public void SetAttackTeam(JsonValue json)
		{
			attackTeam = json;
		}

		public int GetAttackDragonId()
		{
			return attackDragonId;
		}

		public JsonValue GetMemberInfoJson()
		{
			return memberInfoJ;
		}

		/// <summary>
		/// Returns the stored list itself, so changes made by a caller show up here.
		/// </summary>
		public List<int> GetAttackBuffs()
		{
			return attackBuffs;
		}

		/// <summary>
		/// Builds a new json array of the buff ids in order; ToJson on the ready screen packs it
		/// into the battle target info.
		/// </summary>
		public JsonValue GetAttackBuffsJson()
		{
			JsonValue json = JsonValue.Array ();
			for (int i = 0; i < attackBuffs.Count; i++)
				json.Add (attackBuffs [i]);
			return json;
		}

		public void SetAttackBuffs(List<int> buffs)
		{
			attackBuffs = buffs;
		}

		public JsonValue GetTopThree()
		{
			return ranks;
		}
	}
}
