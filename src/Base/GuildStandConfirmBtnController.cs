/*
 * Drives a shared confirm button: it finds the title label and the button under names built from
 * an optional suffix, sets the title and routes clicks to a replaceable callback. The suffix lets
 * one layout hold more than one such button; e.g. subName "2" looks up
 * "guild_standconfirmtitle2_label" and "guild_standconfirm2_btn".
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// 配合Stand使用通用组控件-通用确认按钮
    /// </summary>
    public class GuildStandConfirmBtnController
    {
        protected LSharpBehavior mBehavior;
        /// <summary> 确认按钮文本</summary>
        protected BJLanguageTextPair mTitle;
        protected GameObject mBtn;

        /// <summary>
        /// Public, so the click action can be set or replaced after construction; OnConfirmDown
        /// reads it at click time.
        /// </summary>
        public SystemDelegate.VoidDelegate actConfirmDown;


        public GuildStandConfirmBtnController(LSharpBehavior behavior, string titleKey,
            SystemDelegate.VoidDelegate onConfirm = null, string subName = "")
        {
            mBehavior = behavior;
            mTitle = mBehavior.GetTextPair("guild_standconfirmtitle" + subName + "_label");
            mBtn = mBehavior.GetCtrl("guild_standconfirm" + subName + "_btn");
            RefreshTitle(titleKey);
            //添加按钮列表监听
            UIEventListener.Get(mBtn).onClick = OnConfirmDown;

            if (onConfirm != null)
            {
                actConfirmDown = onConfirm;
            }
        }

        /// <summary>
        /// 标题，isKey为是否是通过Key获取的内容，每次刷新会调用
        /// </summary>
        /// <param name="key"></param>
        /// <param name="isKey"></param>
        public void RefreshTitle(string key, bool isKey = true)
        {
            if (isKey)
            {
                // With a key, the text pair looks up and shows the language text; otherwise the
                // raw text goes straight to the label and the stored key, as returned by titleKey,
                // stays unchanged.
                mTitle.key = key;
                mTitle.Refresh();
            }
            else
            {
                mTitle.label.text = key;
            }
        }

        public GameObject btnObj
        {
            get { return mBtn; }
        }

        public string titleKey
        {
            get { return mTitle.key; }
        }

        protected void OnConfirmDown(GameObject go)
        {
            if (actConfirmDown != null)
            {
                actConfirmDown();
            }
        }
    }
}
