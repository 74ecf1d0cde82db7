using System;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// One unit icon of a lineup screen's list. Its object name is the list's sort key.
    /// </summary>
    public class BaseEmbattleIconCtrl
    {
        protected LSharpBehavior mBehavior;
        protected int mUnitId;
        private Action<BaseEmbattleIconCtrl> mCallback;

        public BaseEmbattleIconCtrl(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        /// <summary>
        /// The callback gets the icon clicked.
        /// </summary>
        public void SetCallback(Action<BaseEmbattleIconCtrl> callback)
        {
            mCallback = callback;
            UIEventListener.Get(mBehavior.gameObject).onClick = OnClick;
        }

        private void OnClick(GameObject go)
        {
            if (mCallback != null)
            {
                mCallback(this);
            }
        }

        /// <summary>
        /// Whether the icon takes clicks.
        /// </summary>
        public void SetSelectable(bool selectable)
        {
            Collider collider = mBehavior.GetComponent<Collider>();
            if (collider != null)
            {
                collider.enabled = selectable;
            }
        }

        public int GetUnitId()
        {
            return mUnitId;
        }

        public string GetName()
        {
            return mBehavior.gameObject.name;
        }

        public void SetName(string name)
        {
            mBehavior.gameObject.name = name;
        }
    }
}
