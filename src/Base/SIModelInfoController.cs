using UnityEngine;

namespace Base
{
    /// <summary>
    /// The info shown over a unit's model in a lineup: its nature.
    /// </summary>
    public class SIModelInfoController
    {
        private LSharpBehavior mBehavior;

        public SIModelInfoController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        public void RefreshNature(int nature)
        {
            mBehavior.GetSprite("nature_sprite").spriteName = "nature_" + nature;
        }
    }
}
