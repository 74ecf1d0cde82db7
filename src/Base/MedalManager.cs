/*
 * Keeps the player's medals in memory, rebuilt on each player-info fetch, and answers counts and
 * per-eidolon lookups over them. Init subscribes NetLoadInfo to the fetch event; Clear
 * unsubscribes and empties the map. Which eidolon wears a medal, and in which slot, is held in
 * each MedalInfo's eidolonId and pos. The swap and take-off methods change those fields in place,
 * and a taken-off medal has both set to 0.
 */
using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Module manager for medals.
    /// </summary>
    public class MedalManager : IBaseManager
    {
        private static MedalManager instance_ = null;

        /// <summary>
        /// Medals by uid, from the player data's "medals" array.
        /// </summary>
        private Dictionary<string, MedalInfo> mMedals = new Dictionary<string, MedalInfo>();

        public static MedalManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new MedalManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", NetLoadInfo);
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", NetLoadInfo);
            mMedals.Clear();
        }

        private void NetLoadInfo(JsonValue json)
        {
            // The map is cleared before each load so medals missing from the reply disappear. A
            // duplicate uid keeps the later entry.
            mMedals.Clear();
            JsonValue medals = json.Get("medals");
            for (int i = 0; i < medals.GetLength(); i++)
            {
                MedalInfo info = new MedalInfo(medals.Get(i));
                mMedals[info.GetId()] = info;
            }
        }

        public Dictionary<string, MedalInfo> GetAllMedalIndos()
        {
            // Returns the live map, not a copy, so callers see later loads and changes.
            return mMedals;
        }

        public MedalInfo GetMedalInfoById(string id)
        {
            MedalInfo info;
            mMedals.TryGetValue(id, out info);
            // Null when the uid is unknown.
            return info;
        }

        /// <summary>
        /// How many medals of the item the player owns.
        /// </summary>
        public int GetMedalNumById(int itemId)
        {
            int num = 0;
            foreach (MedalInfo info in mMedals.Values)
            {
                if (info.GetItemId() == itemId)
                {
                    // Counts medal instances, not stacks: three medals of item 501 give 3.
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// The medals the eidolon wears, by slot.
        /// </summary>
        public Dictionary<int, MedalInfo> GetRoleMedalDataByEidolonID(int eidolonId)
        {
            Dictionary<int, MedalInfo> result = new Dictionary<int, MedalInfo>();
            foreach (MedalInfo info in mMedals.Values)
            {
                if (info.eidolonId == eidolonId)
                {
                    // When two medals share a pos, only the one enumerated later is kept.
                    result[info.pos] = info;
                }
            }
            return result;
        }

        /// <summary>
        /// The two eidolons swap all their medals.
        /// </summary>
        public void ChangeEidolonsMedal(int eidolonId1, int eidolonId2)
        {
            // The else-if stops a medal from being moved back in the same pass. With ids 4 and 7,
            // a medal on 4 moves to 7 and the second test is skipped. Equal ids leave everything
            // as it was.
            foreach (MedalInfo info in mMedals.Values)
            {
                if (info.eidolonId == eidolonId1)
                {
                    info.eidolonId = eidolonId2;
                }
                else if (info.eidolonId == eidolonId2)
                {
                    info.eidolonId = eidolonId1;
                }
            }
        }

        /// <summary>
        /// Takes the medal off the eidolon wearing it.
        /// </summary>
        public void GetOffByTo(MedalInfo info, int eidolonId)
        {
            // Does nothing when the medal is worn by another eidolon.
            if (info.eidolonId == eidolonId)
            {
                info.eidolonId = 0;
                info.pos = 0;
            }
        }
    }
}
