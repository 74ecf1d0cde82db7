/*
 * Create builds the panel from the bundle under a parent. Start hides the row template and asks
 * for the event (23012) through OtherActContentBaseCtrl.EventCommand with summerAct and EVENT_ID.
 * OnEvent keeps the end time and rebuilds one row per good. After a buy's reply, the currency
 * change is applied and the event is asked for again, so the rows come back with fresh counts.
 */
using UnityEngine;

/// <summary>
/// Panel of the time-limited purchase activity (summer event 21): the time left and its goods, each
/// bought for diamonds up to its limit (23013 with the good's id).
/// </summary>
public class TimeLimitBuyActCtr : MonoBehaviour
{
    public const string GUI_PATH = "timeLimitBuyActObj";
    private const int EVENT_ID = (int)ProtobufProto.Operation.ACTIVITY_BUY_TIME_LIMIT;

    public UILabel timeLabel;
    public UIGrid grid;
    public GameObject goodItem;

    private long mEndTime;

    public static TimeLimitBuyActCtr Create(GameObject parent)
    {
        GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
        NGUIUtility.SetParent(go, parent);
        return go.AddComponentIfNull<TimeLimitBuyActCtr>();
    }

    private void Start()
    {
        goodItem.SetActive(false);
        SocketManager.GetInstance().Send(EventCommand(23012, OnEvent));
    }

    private SocketNetCommand EventCommand(short code, SystemDelegate.NetDelegate handler)
    {
        return Base.OtherActContentBaseCtrl.EventCommand(code, Base.ActThemeType_.summerAct, EVENT_ID, handler);
    }

    private void OnEvent(JsonValue json)
    {
        JsonValue eventJo = json.Get("eventJo");
        mEndTime = eventJo.Get("endTime").GetLong();
        // Old rows are removed first, so the refresh after a buy doesn't add a second set.
        BJUtility.PurgeChildren(grid.gameObject);
        JsonValue goods = eventJo.Get("goods");
        for (int i = 0; i < goods.GetLength(); i++)
        {
            JsonValue good = goods.Get(i);
            // Only the first item of each good's reward is named.
            KnapsackItem reward = new RewardInfo(good).GetItems()[0];
            // With limit 5 and bought 5, left is 0 and the buy button is hidden; with limit 5 and
            // bought 2, the row shows 3 and keeps the button.
            int left = good.Get("limit").GetInt() - good.Get("bought").GetInt();
            int price = good.Get("price").GetInt();
            int id = good.Get("id").GetInt();
            GameObject row = NGUITools.AddChild(grid.gameObject, goodItem);
            row.SetActive(true);
            row.transform.Find("nameLabel").GetComponent<UILabel>().text = Base.OtherActContentBaseCtrl.GetItemText(reward);
            row.transform.Find("priceLabel").GetComponent<UILabel>().text = price.ToString();
            row.transform.Find("leftLabel").GetComponent<UILabel>().text = string.Format(LanguageManager.GetInstance().GetText("remain_number_lab"), left);
            GameObject btn = row.transform.Find("buyBtn").gameObject;
            btn.SetActive(left > 0);
            // id and price are declared inside the loop body, so each button's delegate keeps its
            // own good's values.
            UIEventListener.Get(btn).onClick = delegate(GameObject go) { OnBuy(id, price); };
        }
        grid.repositionNow = true;
    }

    private void OnBuy(int id, int price)
    {
        // With price 100 and 80 diamonds, only a tip is shown and nothing is sent.
        if (KnapsackManager.GetInstance().GetDiamond() < price)
        {
            Base.WeakTipController.Create(GlobalConfig.GetKnapsackNotEnoughTip(1002, true));
            return;
        }
        SocketNetCommand command = EventCommand(23013, OnBought);
        command.AddField("id", id);
        SocketManager.GetInstance().Send(command);
    }

    private void OnBought(JsonValue json)
    {
        RewardManager.GetInstance().ProcessCurrency(json);
        SocketManager.GetInstance().Send(EventCommand(23012, OnEvent));
    }

    private void Update()
    {
        // Max keeps the countdown at zero after the end; before the first reply mEndTime is 0, so
        // it shows zero then too.
        timeLabel.text = Timer.GetFormatTime(System.Math.Max(0, mEndTime - GameManager.GetInstance().GetCurrentTime()), true);
    }

    public void Close()
    {
        // Hidden first because Destroy only takes effect at the end of the frame.
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(false);
            GameObject.Destroy(this.gameObject);
        }
    }
}
