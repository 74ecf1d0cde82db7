/*
 * Lets the player set how many other players are shown by editing WorldMapManager.otherPlayerLimit
 * in place; there is no separate save step. The minus, plus and max buttons change the value, and
 * each change goes through RefreshNum.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// 插屏设置，修改插屏一些属性，目前只有插屏最大人数可以修改
    /// </summary>
    public class InterludeSettingController
    {
        private LSharpBehavior mBehvaior;
        private UILabel title;
        private UILabel desc;
        private GameObject decBtn;
        private GameObject plusBtn;
        private GameObject maxBtn;
        private UILabel num;

        /// <summary>
        /// Controls are found by name before Init, which needs them for event binding and text.
        /// </summary>
        public InterludeSettingController(LSharpBehavior behavior)
        {
            mBehvaior = behavior;
            title = mBehvaior.GetLabel("interlude_set_title_text");
            desc = mBehvaior.GetLabel("interludeLabel");
            decBtn = mBehvaior.GetCtrl("decBtn");
            plusBtn = mBehvaior.GetCtrl("plusBtn");
            maxBtn = mBehvaior.GetCtrl("maxBtn");
            num = mBehvaior.GetLabel("num");
            Init();
        }

        /// <summary>
        /// Showing the number last also clamps any out-of-range stored limit as soon as the panel
        /// opens.
        /// </summary>
        private void Init()
        {
            BindEvent();
            InitStaticPart();
            RefreshNum();
        }

        private void BindEvent()
        {
            UIEventListener.Get(decBtn).onClick = OnDec;
            UIEventListener.Get(plusBtn).onClick = OnPlus;
            UIEventListener.Get(maxBtn).onClick = OnMax;
        }

        /// <summary>
        /// 刷新静态部件
        /// </summary>
        private void InitStaticPart()
        {
            title.text = LanguageManager.GetInstance().GetText("other_setting_title");
            desc.text = LanguageManager.GetInstance().GetText("interlude_setting_desc");
        }

        private void RefreshNum()
        {
            // Clamps the limit to the range 0 to interludeOtherPlayerMaxCount before displaying
            // it. With a maximum of 20, pressing plus at 20 gives 21, which is set back to 20;
            // pressing minus at 0 gives -1, which becomes 0.
            if (WorldMapManager.otherPlayerLimit > GlobalConfig.GetInstance().interludeOtherPlayerMaxCount)
            {
                WorldMapManager.otherPlayerLimit = GlobalConfig.GetInstance().interludeOtherPlayerMaxCount;
            }
            else if (WorldMapManager.otherPlayerLimit < 0)
            {
                WorldMapManager.otherPlayerLimit = 0;
            }
            num.text = WorldMapManager.otherPlayerLimit.ToString();
        }

        private void OnDec(GameObject noUse)
        {
            WorldMapManager.otherPlayerLimit--;
            RefreshNum();
        }

        private void OnPlus(GameObject noUse)
        {
            WorldMapManager.otherPlayerLimit++;
            RefreshNum();
        }

        private void OnMax(GameObject noUse)
        {
            WorldMapManager.otherPlayerLimit = GlobalConfig.GetInstance().interludeOtherPlayerMaxCount;
            RefreshNum();
        }

    }
}
