using System.Collections;
using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// Answers the per-eidolon red dots from each eidolon's tip handler, has every handler check its
    /// tips at login and again when the eidolons change ("eidolon_info_refresh"), and turns a handler's
    /// "eidolon_tip_change" into the "eidolon_is_can_promote" and "equip_tip" events the screens
    /// listen to.
    /// </summary>
    public class EidolonTipManager : IBaseManager
    {
        private static EidolonTipManager instance_ = null;

        public static EidolonTipManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new EidolonTipManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            EventNotificationCenter.GetInstance().AddListener<int>("eidolon_tip_change", OnTipChange);
            EventNotificationCenter.GetInstance().AddListener(SceneEvent.EIDOLON_INFO_REFRESH, CheckAllTips);
            EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", OnLoadInfo);
            yield return 0;
        }

        public void Clear()
        {
            EventNotificationCenter.GetInstance().RemoveListener<int>("eidolon_tip_change", OnTipChange);
            EventNotificationCenter.GetInstance().RemoveListener(SceneEvent.EIDOLON_INFO_REFRESH, CheckAllTips);
            EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", OnLoadInfo);
        }

        // The managers before this one have read the profile: the eidolons, the bag and the hero.
        private void OnLoadInfo(JsonValue json)
        {
            CheckAllTips();
        }

        private void CheckAllTips()
        {
            foreach (int eidolonId in new List<int>(EidolonManager.GetInstance().GetEidolonInfoMap().Keys))
            {
                EidolonManager.GetInstance().GetTipHandler(eidolonId).CheckTips();
            }
        }

        private void OnTipChange(int eidolonId)
        {
            EventNotificationCenter.GetInstance().Broadcast<int, bool>("eidolon_is_can_promote", eidolonId, GetIsCanPromoteById(eidolonId));
            EventNotificationCenter.GetInstance().Broadcast<int, bool>("equip_tip", eidolonId, GetEquipTipById(eidolonId));
        }

        /// <summary>
        /// False for an eidolon the player does not own.
        /// </summary>
        public bool GetIsCanPromoteById(int eidolonId)
        {
            EidolonInfoTipHandler handler = EidolonManager.GetInstance().GetTipHandler(eidolonId);
            return handler != null && handler.IsTip();
        }

        public bool GetEquipTipById(int eidolonId)
        {
            EidolonInfoTipHandler handler = EidolonManager.GetInstance().GetTipHandler(eidolonId);
            return handler != null && handler.IsEquipTip;
        }
    }
}
