// Engine stand-in: UnityEngine.Behaviour (enabled flag driving OnEnable/OnDisable).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabled_ = true;
        internal bool awoken_;
        internal bool live_;   // OnEnable called and no OnDisable since

        public bool enabled
        {
            get { return enabled_; }
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                if (awoken_ && !destroyed_ && gameObject_ != null && gameObject_.activeInHierarchy)
                    Engine.SetLive(this, value);
            }
        }
    }
}
