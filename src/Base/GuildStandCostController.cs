/*
 * Shows a cost row made of a title, a currency icon and a formatted amount. The constructor finds
 * the widgets by name and calls Refresh, which resets the title to the standard cost text,
 * refreshes the icon, writes the amount and repositions the table. Because Refresh resets the
 * title each time, a custom title from RefreshTitle must be applied after it.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// 配合Stand使用通用组控件-消耗控件
    /// </summary>
    public class GuildStandCostController
    {
        private LSharpBehavior mBehavior;

        private UISprite mIconSprite;
        private UILabel mNumLabel;

        private UILabel mCostTitleLabel;
        private UITable mCostTable;


        public GuildStandCostController(LSharpBehavior behavior, int currencyType, int num)
        {
            this.mBehavior = behavior;
            mIconSprite = mBehavior.GetSprite("guild_standcosticon_sprite");
            mNumLabel = mBehavior.GetLabel("guild_standcostnum_label");
            mCostTitleLabel = mBehavior.GetLabel("guild_standcosttitle_label");
            mCostTable = mBehavior.GetTabel("guild_standcost_table");

            Refresh(currencyType, num);
        }

        /// <summary>
        /// 当前刷新按钮显示就刷新所有默认显示
        /// </summary>
        /// <param name="currencyType"></param>
        /// <param name="num"></param>
        public void Refresh(int currencyType, int num)
        {
            RefreshTitle(GuildLanguageString.GetInstance().guild_title_cost);
            // The icon view is a component on the icon sprite's object and is refreshed with the
            // currency type as its item id.
            mIconSprite.GetComponent<KnapsackIconView>().Refresh((int) currencyType, false);
            // N0 adds group separators and drops decimals; e.g. 12345 is shown as "12,345" in a
            // culture that groups with commas.
            mNumLabel.text = string.Format("{0:N0}", num);
            // The table is repositioned after the text changes so the row lays out for the new
            // width.
            mCostTable.Reposition();
        }

        /// <summary>
        /// 是否显示消耗的title
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowCostTitle(bool isShow)
        {
            mCostTitleLabel.gameObject.SetActive(isShow);
        }

        public void RefreshTitle(string  titleKey)
        {
            mCostTitleLabel.text = GuildCommonFunc.GetLanguageString(titleKey);
        }

        public void Show(bool isShow = true)
        {
            // Shows or hides the whole cost table, unlike ShowCostTitle, which toggles only the
            // title label.
            mCostTable.gameObject.SetActive(isShow);
        }

        public void Reposition()
        {
            mCostTable.Reposition();
        }
    }
}
