// Engine stand-in: UnityEngine.AudioSource (nothing is heard; a clip counts as playing for its length, or until stopped when it loops).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;

        private bool playing_;
        private bool paused_;
        private float startTime_;

        public bool isPlaying
        {
            get
            {
                if (!playing_ || paused_ || clip == null) return false;
                return loop || Time.time - startTime_ < clip.length;
            }
        }

        public void Play()
        {
            playing_ = true;
            paused_ = false;
            startTime_ = Time.time;
        }

        public void Stop()
        {
            playing_ = false;
            paused_ = false;
        }

        public void Pause()
        {
            paused_ = true;
        }

        public void UnPause()
        {
            paused_ = false;
        }
    }
}
