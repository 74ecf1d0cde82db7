using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// The player's lineups: the attack teams (unit ids in slot order, 0 for an empty slot) with
    /// the dragon each team carries, which attack team is the default, and the rob teams.
    /// </summary>
    public class AttackTeamInfo
    {
        private List<List<int>> mAttackTeams = new List<List<int>>();
        private List<int> mDragonIds = new List<int>();
        private List<List<int>> mRobTeams = new List<List<int>>();
        private int mDefaultAttackTeam;

        /// <summary>
        /// Reads the parts the reply carries ("attackTeams", "attackDragons", "defaultAttackTeam",
        /// "robTeams") and keeps the others; isSave makes this the player's lineup info.
        /// </summary>
        public void Init(JsonValue json, bool isSave)
        {
            if (json.HasKey("attackTeams"))
            {
                mAttackTeams = ReadTeams(json.Get("attackTeams"));
            }
            if (json.HasKey("attackDragons"))
            {
                mDragonIds.Clear();
                JsonUtility.CopyJsonToIntList(json.Get("attackDragons"), mDragonIds);
            }
            if (json.HasKey("robTeams"))
            {
                mRobTeams = ReadTeams(json.Get("robTeams"));
            }
            mDefaultAttackTeam = JsonUtility.GetInt(json, "defaultAttackTeam", mDefaultAttackTeam);
            if (isSave)
            {
                EmbattleManager.GetInstance().SetEmbattleInfo(this);
            }
        }

        private static List<List<int>> ReadTeams(JsonValue json)
        {
            List<List<int>> teams = new List<List<int>>();
            for (int i = 0; i < json.GetLength(); i++)
            {
                List<int> team = new List<int>();
                JsonUtility.CopyJsonToIntList(json.Get(i), team);
                teams.Add(team);
            }
            return teams;
        }

        public List<List<int>> GetAttackTeams()
        {
            return mAttackTeams;
        }

        public int GetDefauleAttackTeam()
        {
            return mDefaultAttackTeam;
        }

        /// <summary>
        /// The units of attack team embattleId at that kind of position; empty for no such team.
        /// </summary>
        public List<int> GetEmbattleTeam(int posType, int embattleId)
        {
            if (posType != (int)EmbattleManager.Pos_Type.PosType_Main || embattleId < 0 || embattleId >= mAttackTeams.Count)
            {
                return new List<int>();
            }
            return mAttackTeams[embattleId];
        }

        public List<int> GetCurrentAttackTeam()
        {
            return GetEmbattleTeam((int)EmbattleManager.Pos_Type.PosType_Main, mDefaultAttackTeam);
        }

        /// <summary>
        /// The dragon of attack team embattleId; 0 for none.
        /// </summary>
        public int GetDragonId(int embattleId)
        {
            return embattleId >= 0 && embattleId < mDragonIds.Count ? mDragonIds[embattleId] : 0;
        }

        public List<int> GetRobTeamByIndex(int index)
        {
            return index >= 0 && index < mRobTeams.Count ? mRobTeams[index] : new List<int>();
        }

        /// <summary>
        /// The unit stands in some attack team.
        /// </summary>
        public bool GetAttackTeamsByAttackId(int unitId)
        {
            foreach (List<int> team in mAttackTeams)
            {
                if (team.Contains(unitId))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
