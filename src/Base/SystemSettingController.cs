using UnityEngine;

namespace Base
{
    /// <summary>
    /// The settings panel: music and sound on or off, as the session keeps them in its settings file.
    /// </summary>
    public class SystemSettingController
    {
        private LSharpBehavior mBehavior;
        private UIToggle mMusicToggle;
        private UIToggle mSoundToggle;

        public SystemSettingController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mMusicToggle = mBehavior.GetCtrl("setting_music_toggle").GetComponent<UIToggle>();
            mSoundToggle = mBehavior.GetCtrl("setting_sound_toggle").GetComponent<UIToggle>();
            mMusicToggle.value = SessionManager.GetInstance().GetIsMusicOn();
            mSoundToggle.value = SessionManager.GetInstance().GetIsSoundOn();
            EventDelegate.Add(mMusicToggle.onChange, OnMusicChange);
            EventDelegate.Add(mSoundToggle.onChange, OnSoundChange);
        }

        private void OnMusicChange()
        {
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
