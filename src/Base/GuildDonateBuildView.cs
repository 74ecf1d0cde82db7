/*
 * Guild hall entry for the donation building. It shows its title, a lock icon when locked and a
 * notification tip while donations remain, and on entry it opens the donation panel if the
 * building is unlocked. The tip is set on each data refresh and also through the
 * "guild_donate_tip" event that GuildDonateController broadcasts on close.
 */
using UnityEngine;

namespace Base
{
    public class GuildDonateBuildView : BaseGuildBuild
    {
        private GameObject mNotifTip;

        public GuildDonateBuildView(LSharpBehavior behavior) : base(behavior)
        {
        }

        protected override void ListenerEvent()
        {
            base.ListenerEvent();
            EventNotificationCenter.GetInstance().AddListener<bool>("guild_donate_tip",
                SetDonateTip);
        }

        protected override void InitModel()
        {
            mTitleLab = mBehavior.GetLabel("titleLab");
            mLockIcon = mBehavior.GetCtrl("lockIcon");
            mNotifTip = mBehavior.GetCtrl("guild_donate_tip");
        }

        public override void RefreshViewData()
        {
            mTitleLab.text = LanguageManager.GetInstance().GetText("guild_function_1_text");
            mBuildModule = 2;
            // IsUnlockBuild is called with false here and with true in OnEnter; the lock icon
            // shows whenever it returns false.
            mLockIcon.SetActive(!IsUnlockBuild(false));
            if (GuildManager.GetInstance().GetDonateCount() > 0)
            {
                SetDonateTip(true);
            }
            else
            {
                SetDonateTip(false);
            }

        }

        private void SetDonateTip(bool isShow)
        {
            mNotifTip.SetActive(isShow);
        }

        protected override void OnEnter(GameObject go)
        {
            if (IsUnlockBuild(true))
            {
                GuildDonateController.Create();
            }
        }

        public void OnDestroy()
        {
            // Removes the same key and handler that ListenerEvent registered, so later broadcasts
            // no longer reach this view.
            EventNotificationCenter.GetInstance().RemoveListener<bool>("guild_donate_tip",
                SetDonateTip);
        }
    }
}
