using System.Collections;

namespace Base
{
    /// <summary>
    /// Trials module: the red state of each trial card, keyed by the card's navigation id, as last
    /// raised on "notif_ui".
    /// </summary>
    public class TrialsManager : IBaseManager
    {
        private static TrialsManager instance_ = null;

        public static TrialsManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new TrialsManager();
            }
            return instance_;
        }

        public IEnumerator Init()
        {
            yield return 0;
        }

        public void Clear()
        {
        }

        public bool GetRedState(int navId)
        {
            return NotifyContext.GetInstance().GetNotifyIsOpen(navId);
        }

        /// <summary>
        /// Tells the trials entry ("trials_notif_tip") whether any trial card has its red dot.
        /// </summary>
        public void SetNotifTip()
        {
            int[] cardIds = { TrialsItemController.HEROSTORY_PATH_ID, TrialsItemController.EIDOLONTRIALS_PATH_ID,
                TrialsItemController.SHADOW_PATH_ID, TrialsItemController.WORLDBOSS_PATH_ID,
                TrialsItemController.DARKCAVE_PATH_ID, TrialsItemController.MEDAL_PATH_ID };
            bool isNotif = false;
            foreach (int id in cardIds)
            {
                isNotif |= GetRedState(id);
            }
            EventNotificationCenter.GetInstance().Broadcast<bool>("trials_notif_tip", isNotif);
        }
    }
}
