/*
 * Binds the settings panel's toggles to their stored values and saves each change as soon as it
 * happens. Each toggle's value is set before its onChange handler is added, so loading the panel
 * does not write the settings back.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The settings panel: music and sound on or off, as the session keeps them in its settings file;
    /// the plot dialogs on or off; the map's settings in their own panel.
    /// </summary>
    public class SystemSettingController
    {
        private LSharpBehavior mBehavior;
        private UIToggle mMusicToggle;
        private UIToggle mSoundToggle;
        private UIToggle mPlotToggle;

        public SystemSettingController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mMusicToggle = mBehavior.GetCtrl("setting_music_toggle").GetComponent<UIToggle>();
            mSoundToggle = mBehavior.GetCtrl("setting_sound_toggle").GetComponent<UIToggle>();
            mMusicToggle.value = SessionManager.GetInstance().GetIsMusicOn();
            mSoundToggle.value = SessionManager.GetInstance().GetIsSoundOn();
            EventDelegate.Add(mMusicToggle.onChange, OnMusicChange);
            EventDelegate.Add(mSoundToggle.onChange, OnSoundChange);
            mPlotToggle = mBehavior.GetCtrl("setting_plot_toggle").GetComponent<UIToggle>();
            mPlotToggle.value = MainPlotManager.GetInstance().IsShow();
            // The plot setting goes to MainPlotManager, not to the session settings, and no Save
            // is called for it here.
            EventDelegate.Add(mPlotToggle.onChange, delegate { MainPlotManager.GetInstance().SetShowPlot(mPlotToggle.value); });
            // Each click creates a new InterludeSettingPanel from the asset bundle.
            UIEventListener.Get(mBehavior.GetCtrl("setting_interlude_btn")).onClick = delegate { AssetBundleLoad.Instance.CreateGameObject("InterludeSettingPanel"); };
        }

        private void OnMusicChange()
        {
            // The value is set before Save so the saved file holds the new state.
            SessionManager.GetInstance().SetMusicOn(mMusicToggle.value);
            SessionManager.GetInstance().Save();
        }

        private void OnSoundChange()
        {
            SessionManager.GetInstance().SetSoundOn(mSoundToggle.value);
            SessionManager.GetInstance().Save();
        }
    }
}
