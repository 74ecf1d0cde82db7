namespace Base
{
    /// <summary>
    /// What a tab of the activity panel shows: the event it opens (the tab id), its title key and
    /// whether it carries the red dot. Discount events share one tab, the discount group.
    /// </summary>
    public class ActivityTabInfo
    {
        private const string SUMMER_TAB_NAME = "other_act_tab_name_summerAct";
        private const string DISCOUNT_TAB_NAME = "activity_discount_tab_name";

        public int tabId;
        public string tabName;
        public bool isNotif;
        /// <summary>
        /// The tab opens a themed activity panel instead of a server event's content.
        /// </summary>
        public bool isSummerAct;

        /// <summary>
        /// A themed activity's tab; tabId is its Operation id.
        /// </summary>
        public ActivityTabInfo(int tabId, bool isNotif)
        {
            this.tabId = tabId;
            this.isNotif = isNotif;
            tabName = SUMMER_TAB_NAME + tabId;
        }

        public ActivityTabInfo(ActivityEventData data)
        {
            if (data.receiveType == (int)RecType.DiscountAct)
            {
                tabId = SummerActPanelController.DISCOUNT_GROUP_ID;
                tabName = DISCOUNT_TAB_NAME;
            }
            else
            {
                tabId = data.eventId;
                tabName = data.eventName;
            }
            isNotif = data.IsAtLeastOneCanReceive();
        }
    }
}
