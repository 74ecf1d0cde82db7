/*
 * Holds the player's grapple info, taken from the "grappleInfo" part of the player data event or
 * set directly after a fresh request. It also holds fight settings that callers set: the result,
 * the target, the record mode, IsRever, the battle params and the battle index. Init subscribes to
 * the event. Clear removes the listener and resets every field to the value of a new manager.
 */
using System.Collections;

namespace Base
{
    /// <summary>
    /// Grapple (ranked eidolon fight) module state: the player's grapple info from the player data,
    /// and the parameters of the fight about to be replayed.
    /// </summary>
    public class EidolonGrappleManager : IBaseManager
    {
        private static EidolonGrappleManager instance_ = null;

        /// <summary>
        /// Null until player data carries a "grappleInfo" section or SetGrappleInfo is called.
        /// GetGrappleInfo returns null until then.
        /// </summary>
        private GrappleInfo mGrappleInfo;
        private JsonValue mResultJson;
        private JsonValue mTargetInfo;
        private JsonValue mBattleParams;
        private bool mIsRecordMode;
        private bool mIsRever;
        private int mBattleIndex;

        public static EidolonGrappleManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new EidolonGrappleManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", OnLoadNetInfo);
            mGrappleInfo = null;
            mResultJson = null;
            mTargetInfo = null;
            mBattleParams = null;
            mIsRecordMode = false;
            mIsRever = false;
            // After Clear, every field holds the same value as in a new manager: null, false or 0.
            mBattleIndex = 0;
        }

        /// <summary>
        /// Player data without a "grappleInfo" section leaves the info unset.
        /// </summary>
        private void OnLoadNetInfo(JsonValue userJson)
        {
            JsonValue json = userJson.Get("grappleInfo");
            // The check keeps any info already set when a later event lacks the section.
            if (!json.IsNull())
            {
                SetGrappleInfo(json);
            }
        }

        public void SetGrappleInfo(JsonValue json)
        {
            // Each call builds a new GrappleInfo, so objects taken earlier from GetGrappleInfo
            // keep the old data.
            mGrappleInfo = new GrappleInfo(json);
        }

        public GrappleInfo GetGrappleInfo()
        {
            return mGrappleInfo;
        }

        public void SetResultJson(JsonValue json)
        {
            mResultJson = json;
        }

        public void SetTargetInfo(JsonValue json)
        {
            mTargetInfo = json;
        }

        public void SetIsRecordMode(bool isRecordMode)
        {
            mIsRecordMode = isRecordMode;
        }

        public void SetIsRever(bool isRever)
        {
            mIsRever = isRever;
        }

        public void SetBattleParams(JsonValue battleParams)
        {
            mBattleParams = battleParams;
        }

        public void SetBattleIndex(int index)
        {
            mBattleIndex = index;
        }
    }
}
