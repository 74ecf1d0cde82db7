using UnityEngine;

namespace Base
{
    /// <summary>
    /// The rob records panel: the player's escorts and the raids on them as the server keeps them,
    /// newest first, closed by its button.
    /// </summary>
    public class RobRecordController
    {
        private const string PANEL_NAME = "RobRecordPanel";
        // The command that loads the player's escort records (chosen here).
        private const short CMD_LOAD_ROB_RECORDS = 29110;

        private LSharpBehavior mBehaviour;
        private UIGrid mGrid;
        private GameObject mItem;

        public RobRecordController(LSharpBehavior behaviour)
        {
            mBehaviour = behaviour;
            mGrid = mBehaviour.GetGrid("record_grid");
            mItem = mBehaviour.GetCtrl("record_item");
            mItem.SetActive(false);
            UIEventListener.Get(mBehaviour.GetCtrl("close_btn")).onClick = OnClose;
        }

        public static RobRecordController Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            RobRecordController ctrl = go.GetControllerObj<RobRecordController>();
            SocketManager.GetInstance().Send(new SocketNetCommand(ctrl.mBehaviour, CMD_LOAD_ROB_RECORDS, ctrl.OnLoadRecords));
            return ctrl;
        }

        /// <summary>
        /// One row a record: its time, and its text ("rob_record_" + type) with the cart's name,
        /// the items and the raider's name.
        /// </summary>
        private void OnLoadRecords(JsonValue json)
        {
            JsonValue records = json.Get("records");
            for (int i = 0; i < records.GetLength(); i++)
            {
                JsonValue record = records.Get(i);
                string items = string.Empty;
                foreach (KnapsackItem item in new RewardInfo(record).GetItems())
                {
                    items += (items.Length == 0 ? "" : ", ") + item.GetNum() + " " + KnapsackManager.GetInstance().GetItemName(item.GetItemType());
                }
                GameObject row = NGUITools.AddChild(mGrid.gameObject, mItem);
                row.SetActive(true);
                row.transform.Find("time_label").GetComponent<UILabel>().text = BJUtility.ConvertLongDateTime(record.Get("time").GetLong()).ToString("yyyy-MM-dd HH:mm");
                row.transform.Find("content_label").GetComponent<UILabel>().text = string.Format(LanguageManager.GetInstance().GetText("rob_record_" + record.Get("type").GetInt()),
                    LanguageManager.GetInstance().GetText("rob_type_" + record.Get("rewardType").GetInt()), items, record.Get("name").GetString());
            }
            mGrid.repositionNow = true;
        }

        private void OnClose(GameObject go)
        {
            mBehaviour.GetComponent<UIComponent>().End();
        }
    }
}
