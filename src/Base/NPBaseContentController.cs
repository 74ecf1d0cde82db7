/*
 * Base for content page controllers, holding the behavior that subclasses assign; hiding
 * deactivates its GameObject unless a subclass overrides it.
 */
using UnityEngine;

namespace Base
{
    public abstract class NPBaseContentController
    {
        protected LSharpBehavior mBehavior;

        protected NPBaseContentController()
        {
        }

        public virtual void HideObj()
        {
            mBehavior.gameObject.SetActive(false);
        }

        public virtual GameObject GetGameObject()
        {
            return mBehavior.gameObject;
        }

    }
}
