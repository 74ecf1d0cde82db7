/*
 * Popup listing the consumption ranking. Create instantiates the prefab, and Init stores the
 * caller's list, sets the localized captions and the player's rank text, then builds the endless
 * list. ConsumptionRankItemCtr binds each of its rows.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 消费排行界面
/// </summary>
public class ConsumptionRankCtr : MonoBehaviour
{
    private const string GUI_PATH = "ConsumptionRankPanel";
    
    public UILabel titleLab;
    public UILabel myRank;
    public UILabel myRankValue;
    public UILabel rankLab;
    public UILabel vipLab;
    public UILabel playerLab;
    public UILabel costLab;
    public UIEndlessList list;
    public GameObject preItem;

    List<ConsumptionRankInfo> infos;

    public static ConsumptionRankCtr Create(List<ConsumptionRankInfo> list_, string rank)
    {
        GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
        ConsumptionRankCtr ctr = go.GetComponent<ConsumptionRankCtr>();
        ctr.Init(list_, rank);
        return ctr;
    }

    //初始化
    public void Init(List<ConsumptionRankInfo> list_, string rank)
    {
        // Keeps a reference to the caller's list; the row count is fixed by infos.Count at this
        // moment.
        infos = list_;
        myRankValue.text = rank;
        titleLab.text = LanguageManager.GetInstance().GetText("consumption_title");
        myRank.text = LanguageManager.GetInstance().GetText("my_rank_label");
        rankLab.text = LanguageManager.GetInstance().GetText("DrawNumRankTitleLab");
        vipLab.text = LanguageManager.GetInstance().GetText("VIP");
        playerLab.text = LanguageManager.GetInstance().GetText("world_person_name_lab");
        costLab.text = LanguageManager.GetInstance().GetText("consumption_lab");
        list.Init(OnInitItem, infos.Count, preItem);
    }

    private void OnInitItem(GameObject itemObj, int realIndex)
    {
        ConsumptionRankItemCtr rankItem = itemObj.GetComponent<ConsumptionRankItemCtr>();
        // realIndex indexes infos directly, so it must stay below the count given to list.Init.
        rankItem.Init(infos[realIndex]);
    }
}
