/*
 * Looks up the shared endless list and its scroll view by fixed control names once, at
 * construction, and exposes both components for callers to fill and scroll.
 */
using UnityEngine;

namespace Base
{
    public class GuildStandEndlessListController
    {
        private LSharpBehavior mBehavior;
        private UIScrollView mScrollView;
        private UIEndlessList mEndlessList;

        public GuildStandEndlessListController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mEndlessList = mBehavior.GetCtrl("guild_standitem_endlesslist").GetComponent<UIEndlessList>();
            mScrollView = mBehavior.GetCtrl("guild_standitem_scrollview").GetComponent<UIScrollView>();
        }

        public UIEndlessList endlessList
        {
            get { return mEndlessList; }
        }


        public UIScrollView scrollView
        {
            get { return mScrollView; }
        }
    }
}
