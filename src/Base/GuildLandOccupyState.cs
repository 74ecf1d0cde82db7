/*
 * Turns a JSON payload of guild land occupation history into plain objects. LandOccupyInfo reads
 * the log array and the tc value, then builds one OccupyLog per entry. Each OccupyLog builds a
 * SocietyInfo for the lord side and the occupying side, plus RoleInfo lists for both member
 * arrays. Parsing goes field by field through JsonValue getters, and nothing here supplies
 * defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using enums;
using SystemDelegate;
using skill;
namespace Base {
	public class LandOccupyInfo
	{
		public List<OccupyLog> logs;
		JsonValue occupyLogs;
		public long mLastTime;
		/// <summary>
		/// With NetLoad true, the raw log array and its tc value go to GuildManager to be saved
		/// under chapterId before any parsing. With false, the save is skipped and only parsing
		/// happens.
		/// </summary>
		public LandOccupyInfo(JsonValue json,int chapterId,bool NetLoad = false)
		{
			logs = new List<OccupyLog>();
			occupyLogs = json.Get("occupyLogs");
			mLastTime = json.Get("tc").GetLong();
			if(NetLoad)
				GuildManager.GetInstance().SaveOccupyLogs(occupyLogs,mLastTime,chapterId);
            // Logs are kept in the same order as the JSON array.
            for (int index = 0; index < occupyLogs.GetLength(); index++){
				OccupyLog log = new OccupyLog(occupyLogs.Get(index));
				logs.Add(log);
			}
		}
	}	
	public class OccupyLog
	{
		public int chapterId;
		public SocietyInfo lordSociety;//领主公会信息 
		public SocietyInfo occupySociety;//占领方公会信息

		public List<RoleInfo> occupyMembers;
		public List<RoleInfo> lordMembers;
		public int isWin;
		public long createdAt;
		public long id;
		public OccupyLog(JsonValue json)
		{
			occupyMembers = new List<RoleInfo>();
			lordMembers = new List<RoleInfo>();
			isWin = json.Get("isWin").GetInt();
			id = json.Get("id").GetLong();
			createdAt = json.Get("createdAt").GetLong();
			chapterId = json.Get("chapterId").GetInt();
			lordSociety = new SocietyInfo(json.Get("lordSociety"));
			occupySociety = new SocietyInfo(json.Get("occupySociety"));
			// The two member arrays are parsed independently, so either side can be empty and give
			// an empty list.
			for (int index = 0; index < json.Get("occupyMembers").GetLength(); index++)
			{
				RoleInfo occupymember = new RoleInfo(json.Get("occupyMembers").Get(index));
				occupyMembers.Add(occupymember);
			}
			for (int index = 0; index < json.Get("lordMembers").GetLength(); index++)
			{
				RoleInfo lordMember = new RoleInfo(json.Get("lordMembers").Get(index));
				lordMembers.Add(lordMember);
			}
		}
	}
	public class RoleInfo
	{
		public string name;
		public int icon;
		public int level;
		public int vipLevel;
		public RoleInfo(JsonValue json)
		{
			name = json.Get("name").GetString();
			icon = json.Get("icon").GetInt();
			level = json.Get("level").GetInt();
			vipLevel = json.Get("vipLevel").GetInt();
		}
	}
	public class SocietyInfo
	{
		public string id;
		public string name;
		public int logo;
		public int exp;
		public int societyWealth;//繁荣度
        public SocietyInfo(JsonValue json)
		{
			id = json.Get("id").GetString();
			name = json.Get("name").GetString();
			logo = json.Get("logo").GetInt();
			exp = json.Get("exp").GetInt();
			societyWealth = json.Get("societyWealth").GetInt();
		}
	}
}
