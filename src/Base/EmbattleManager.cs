using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Lineup module state: the artifact carried by the lineup, and the lineup slot of each
    /// eidolon, which is saved on the device per player.
    /// </summary>
    public class EmbattleManager : IBaseManager
    {
        public enum Pos_Type
        {
            PosType_Main,
        }

        private const string EMBATTLE_POINTS_FILE = "EmbattlePoints_";
        private const int EMBATTLE_SLOT_COUNT = 5;

        private static EmbattleManager instance_ = null;

        public string lineupArtifact = string.Empty;

        private Dictionary<int, int> mEmbattlePoints;

        private AttackTeamInfo mEmbattleInfo = new AttackTeamInfo();

        public static EmbattleManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new EmbattleManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            EventNotificationCenter.GetInstance().AddListener<int, JsonValue>(NetEvent.RESPONSE_EVENT, OnResponse);
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            EventNotificationCenter.GetInstance().RemoveListener<int, JsonValue>(NetEvent.RESPONSE_EVENT, OnResponse);
            lineupArtifact = string.Empty;
            mEmbattlePoints = null;
            mEmbattleInfo = new AttackTeamInfo();
        }

        private void OnLoadNetInfo(JsonValue userJson)
        {
            lineupArtifact = JsonUtility.GetString(userJson, "lineupArtifact", string.Empty);
            mEmbattleInfo = new AttackTeamInfo();
            mEmbattleInfo.Init(userJson, true);
        }

        // An answer carrying the player's attack teams (as the profile does, e.g. a companion swap)
        // updates the lineup before its callback runs, as HeroManager takes "hero" from any answer.
        private void OnResponse(int code, JsonValue json)
        {
            if (json.Get("sc").GetInt() == 0 && json.HasKey("attackTeams"))
            {
                mEmbattleInfo.Init(json, true);
            }
        }

        public AttackTeamInfo GetEmbattleInfo()
        {
            return mEmbattleInfo;
        }

        public void SetEmbattleInfo(AttackTeamInfo info)
        {
            mEmbattleInfo = info;
        }

        /// <summary>
        /// True when a lineup slot is empty and some owned eidolon is in no slot.
        /// </summary>
        public bool HasFreeEidolon
        {
            get
            {
                Dictionary<int, int> points = GetEmbattlePoints();
                int used = 0;
                foreach (int id in points.Values)
                {
                    if (id != 0)
                    {
                        used++;
                    }
                }
                if (used >= EMBATTLE_SLOT_COUNT)
                {
                    return false;
                }
                foreach (int id in EidolonManager.GetInstance().GetEidolonInfoMap().Keys)
                {
                    if (!points.ContainsValue(id))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Slot index to eidolon id, read from the device file on first use.
        /// </summary>
        public Dictionary<int, int> GetEmbattlePoints()
        {
            if (mEmbattlePoints == null)
            {
                mEmbattlePoints = new Dictionary<int, int>();
                JsonValue json = BJUtility.ReadJsonFromFile(EMBATTLE_POINTS_FILE + PlayerInfo.GetInstance().GetGpId());
                if (json != null)
                {
                    foreach (string key in json.GetKeys())
                    {
                        mEmbattlePoints[int.Parse(key)] = json.Get(key).GetInt();
                    }
                }
            }
            return mEmbattlePoints;
        }

        public void SeaveEmbettlePoints(Dictionary<int, int> points)
        {
            mEmbattlePoints = new Dictionary<int, int>(points);
            JsonValue json = JsonValue.Object();
            foreach (KeyValuePair<int, int> kv in points)
            {
                json.Add(kv.Key.ToString(), kv.Value);
            }
            BJUtility.WriteJsonToFile(json, EMBATTLE_POINTS_FILE + PlayerInfo.GetInstance().GetGpId());
        }
    }
}
