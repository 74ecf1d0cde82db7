/*
 * Shows a purchase panel with two marriage fashion offers, a single set and a couple set. Awake
 * reads each offer from a global config value holding JSON: the first cost item's type names the
 * currency sprite and its offset is the price. It also fills the localized labels and wires the
 * buttons. Each buy button opens an auto-closing cost dialog. Confirming sends command 28121 with
 * isBuyCouple set to 0 or 1, and a successful reply goes to RewardManager.ProcessCurrency.
 */
using UnityEngine;
using Base;

public class BuyFashionPanelCtr : MonoBehaviour {
    private const string PATH = "BuyFashionPanel";
    public UILabel costLab1;
    public UILabel costLab2;
    public UILabel title;
    public UILabel name1;
    public UILabel name2;
    public UILabel costValue1;
    public UILabel costValue2;
    public UILabel tipLab1;
    public UILabel tipLab2;
    public UILabel buttonLab1;
    public UILabel buttonLab2;
    public UISprite costSpr1;
    public UISprite costSpr2;
    public GameObject button1;
    public GameObject button2;
    public GameObject close;
    private int costVa1 = 0;
    private int costVa2 = 0;
    private KnapsackItem sigleF;
    private KnapsackItem compleF;

    public BuyFashionPanelCtr() {
    }

    /// <summary>
    /// Creates the panel from its prefab path; the component's Awake does all the setup, and the
    /// created object is not kept.
    /// </summary>
    public static void Create() {
        GameObject panel = AssetBundleLoad.Instance.CreateGameObject(PATH);
    }

    public void Awake() {
        JsonValue singleFJson = JsonUtility.ToObjectFromJS(GlobalConfig.GetInstance().GetGameValueByKey("singleMarryFashionInfo"));
        JsonValue coupleFJson = JsonUtility.ToObjectFromJS(GlobalConfig.GetInstance().GetGameValueByKey("coupleMarryFashionInfo"));
        RewardInfo reward = new RewardInfo(singleFJson);
        sigleF = reward.GetCostItems()[0];
        // The price shown and charged is the offset of the first cost item, and the sprite name is
        // that item's type as a string.
        costVa1 = sigleF.GetOffset();
        costSpr1.spriteName = sigleF.GetItemType().ToString();
        RewardInfo cReward = new RewardInfo(coupleFJson);
        compleF = cReward.GetCostItems()[0];
        costSpr2.spriteName = compleF.GetItemType().ToString();
        costVa2 = compleF.GetOffset();
        costValue1.text = sigleF.GetOffset().ToString();
        costValue2.text = compleF.GetOffset().ToString();
        title.text = LanguageManager.GetInstance().GetText("buy_fashion");
        name1.text = LanguageManager.GetInstance().GetText("single_fashion");
        name2.text = LanguageManager.GetInstance().GetText("double_fashion");
        costLab1.text = LanguageManager.GetInstance().GetText("price");
        costLab2.text = LanguageManager.GetInstance().GetText("price");
        buttonLab1.text = LanguageManager.GetInstance().GetText("growth_fund_btn_lab");
        buttonLab2.text = LanguageManager.GetInstance().GetText("growth_fund_btn_lab");
        tipLab1.text = LanguageManager.GetInstance().GetText("single_fashion_tip");
        tipLab2.text = LanguageManager.GetInstance().GetText("double_fashion_tip");
        UIEventListener.Get(button1).onClick = OnBuyOne;
        UIEventListener.Get(button2).onClick = OnBuyTwo;
        // Closing goes through the panel's UIComponent.End rather than destroying the object here.
        UIEventListener.Get(close).onClick = OnClose;
    }

    private void OnClose(GameObject go) {
        this.gameObject.GetComponent<UIComponent>().End();
    }

    private void OnBuyTwo(GameObject go) {
        // The dialog shows costVa2 in compleF's currency and calls ConfirmTwo when confirmed.
        string str = LanguageManager.GetInstance().GetText("single_buy_tip");
        CostDialogController costDialog = CostDialogController.Create(str, this.costVa2, new UIEventListener.VoidDelegate(ConfirmTwo), compleF.GetItemType());
        costDialog.SetAutoClose(true);
    }

    private void ConfirmTwo(GameObject go) {
        SocketNetCommand cmd = new SocketNetCommand(28121, this.SuccessBuy, this.Faill);
        string gpid = PlayerInfo.GetInstance().GetGpId();
        // 1 selects the couple set; ConfirmOne sends 0 for the single set.
        cmd.AddField("isBuyCouple", 1);
        SocketManager.GetInstance().Send(cmd);
    }

    private void OnBuyOne(GameObject go) {
        string str = LanguageManager.GetInstance().GetText("single_buy_tip");
        // Same dialog as OnBuyTwo but with costVa1 and sigleF's currency, and it calls ConfirmOne
        // when confirmed.
        CostDialogController costDialog = CostDialogController.Create(str, this.costVa1, new UIEventListener.VoidDelegate(ConfirmOne), sigleF.GetItemType());
        costDialog.SetAutoClose(true);
    }

    private void ConfirmOne(GameObject go) {
        SocketNetCommand cmd = new SocketNetCommand(28121, this.SuccessBuy, this.Faill);
        string gpid = PlayerInfo.GetInstance().GetGpId();
        cmd.AddField("isBuyCouple", 0);
        SocketManager.GetInstance().Send(cmd);
    }

    private void SuccessBuy(JsonValue json) {
        // Passes the whole reply to RewardManager to update currency; the panel itself stays open.
        RewardManager.GetInstance().ProcessCurrency(json, true, false);
    }

    /// <summary>
    /// A failed purchase reply is ignored, so nothing on the panel changes.
    /// </summary>
    private void Faill(JsonValue json) {
    }
}
