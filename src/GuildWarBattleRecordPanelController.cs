/*
 * Runs the guild war record panel, which has two tabs: stronghold occupation logs and battle logs.
 * Create loads the panel and keeps the war panel controller, and Init requests the occupation logs
 * at once. The battle logs are requested only the first time their tab opens. Each response adds
 * one item per log entry to its grid and updates the empty-state marker. Both item types share one
 * id-to-name dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using Base;

public class GuildWarBattleRecordPanelController : MonoBehaviour
{
    public const string WIN_FORMAT = "";
    public const string LOSE_FORMAT = "";
    public UILabel title;
    public UISprite StrongHoldDetailSpr;
    public UILabel StrongHoldDetailLab;
    public UISprite BattleRecordSpr;
    public UILabel BattleRecordLab;
    public GameObject content;

    public GameObject noContent;
    public UILabel noContentLab;

    public GameObject recordItemPrefab;
    public GameObject reviewItemPrefab;
    public UIGrid recordItemGrid;
    public UIGrid reviewItemGrid;
    public UIScrollView view;
    private GuildWarPanelController ctr;
    /// <summary>
    /// Set on the first switch to the battle tab so the battle logs are requested at most once per
    /// panel.
    /// </summary>
    private bool isRequest = false;
    /// <summary>
    /// Maps society id to name. It is filled only by the occupation-log response and passed to both
    /// kinds of items.
    /// </summary>
    private Dictionary<string, string> names = new Dictionary<string, string>();
    public static GuildWarBattleRecordPanelController Create(GuildWarPanelController c)
    {
        GameObject obj = AssetBundleLoad.Instance.CreateGameObject("GuildWarBattleRecordPanel");
        var controller = obj.GetComponent<GuildWarBattleRecordPanelController>();
        controller.ctr = c;
        controller.Init();
        return controller;
    }

    /// <summary>
    /// True while the occupation tab is shown; the click handlers use it to skip a tab that is
    /// already active.
    /// </summary>
    private bool IsDetailTab = true;

    public void GetStrongHoldDetail()
    {
        SocketNetCommand netCommand = new SocketNetCommand(30215, RefreshStrongHoldDetail, GuildManager.GetInstance().GuildBattleErrorCode);
        netCommand.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
        SocketManager.GetInstance().Send(netCommand);
    }

    public void GetBattleRecord()
    {
        SocketNetCommand netCommand = new SocketNetCommand(30214, RefreshBattleRecord, GuildManager.GetInstance().GuildBattleErrorCode);
        netCommand.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
        SocketManager.GetInstance().Send(netCommand);
    }

    private void RefreshBattleRecord(JsonValue json)
    {
        // Items are appended without clearing, which relies on the single request guarded by
        // isRequest.
        JsonValue array = json.Get("battleLogs");
        for (int i = 0; i < array.GetLength(); i++)
        {
            GameObject go = NGUITools.AddChild(reviewItemGrid.gameObject, reviewItemPrefab);
            go.SetActive(true);
            go.GetComponent<GuildWarReViewItem>().Init(array.Get(i), names);
        }
        reviewItemGrid.repositionNow = true;
        view.ResetPosition();
        // Shows the empty-state marker when the grid has no children after the appends.
        noContent.SetActive(reviewItemGrid.transform.childCount == 0);
    }

    private void RefreshStrongHoldDetail(JsonValue json)
    {
        // Society names are copied from the war panel before any occupation item is built, because
        // the items read them from names.
        foreach (var item in ctr.societys_.Values)
        {
            names[item.id] = item.name;
        }

        JsonValue array = json.Get("occupyLogs");
        for (int i = 0; i < array.GetLength(); i++)
        {
            GameObject go = NGUITools.AddChild(recordItemGrid.gameObject, recordItemPrefab);
            go.SetActive(true);
            go.GetComponent<GuildWarRecordItem>().Init(array.Get(i), names, ctr);
        }

        noContent.SetActive(recordItemGrid.transform.childCount == 0);
        recordItemGrid.repositionNow = true;
    }

    public void Init()
    {
        title.text = LanguageManager.GetInstance().GetText("g_b_r_t");
        StrongHoldDetailLab.text = LanguageManager.GetInstance().GetText("g_b_r_d");
        BattleRecordLab.text = LanguageManager.GetInstance().GetText("guild_point_record_fight_title");
        noContentLab.text = LanguageManager.GetInstance().GetText("g_b_r_n");
        // The occupation tab is active by default, so its data is requested immediately.
        GetStrongHoldDetail();
        UIEventListener.Get(StrongHoldDetailSpr.gameObject).onClick = OnClickStrongHoldDetail;
        UIEventListener.Get(BattleRecordSpr.gameObject).onClick = OnClickBattleRecord;
    }

    public void OnClickStrongHoldDetail(GameObject go)
    {
        if (IsDetailTab) { return; }
        StrongHoldDetailSpr.spriteName = "common_xintab2";
        BattleRecordSpr.spriteName = "common_xintab2a";
        recordItemGrid.gameObject.SetActive(true);
        // The empty marker is recomputed for the tab being shown, because both tabs share one
        // marker.
        noContent.SetActive(recordItemGrid.transform.childCount == 0);
        reviewItemGrid.gameObject.SetActive(false);
        IsDetailTab = true;
        view.ResetPosition();
    }

    public void OnClickBattleRecord(GameObject go)
    {
        if (!IsDetailTab) { return; }
        StrongHoldDetailSpr.spriteName = "common_xintab2a";
        BattleRecordSpr.spriteName = "common_xintab2";
        recordItemGrid.gameObject.SetActive(false);
        reviewItemGrid.gameObject.SetActive(true);
        view.ResetPosition();
        IsDetailTab = false;
        if (!isRequest)
        {
            isRequest = true;
            GetBattleRecord();
        }
        else
        {
            // On later visits no request is sent; the marker only reflects the items already
            // loaded.
            noContent.SetActive(reviewItemGrid.transform.childCount == 0);
        }
    }

    public void OnClose()
    {
        gameObject.GetComponent<UIComponent>().End();
    }
}
