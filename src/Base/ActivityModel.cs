/*
 * Holds one activity entry's data, list index and scroll view, and binds the given GameObject to
 * this model through a behavior created on first Init. It also reads the game clock.
 */
using System;
using UnityEngine;

namespace Base
{
    public class ActivityModel
    {
        public System.Object Data;
        public LSharpBehavior behavior_;
        public UIScrollView mScrollView;
        public int Index;
        protected string name;
        public ActivityModel(GameObject go, System.Object data, int id, UIScrollView scrollView, Transform grid, int index)
        {
            Init(go, data, id, scrollView, grid, index);
        }
        /// <summary>
        /// The constructor runs this. Later calls, such as from subclasses, replace the index, data
        /// and scroll view but keep the behavior made the first time.
        /// </summary>
        public virtual void Init(GameObject go, System.Object data, int id, UIScrollView scrollView, Transform grid, int index)
        {
            Index = index;
            Data = data;
            mScrollView = scrollView;
            if (behavior_ == null)
            {
                behavior_ = BaseBehavior.Create(go, this);
            }
        }

        public long GetCurrentTime()
        {
            // Returns 0 until a GameManager instance exists.
            if (GameManager.GetInstance() == null)
            {
                return 0;
            }
            return GameManager.GetInstance().GetCurrentTime();
        }

        public virtual void Start()
        {
            BJDebug.Log("ActivityModel_Start:");
        }
    }
}
