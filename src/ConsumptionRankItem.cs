/*
 * Binds one reward row. It shows either a single rank, with the player's name and a medal icon for
 * ranks 1 to 3, or a rank range with no name. It then fills the reward icons. Icon objects are
 * pooled in ItemObjs and reused across calls, and new ones are added under itemParent only when a
 * row has more rewards than any earlier one. Surplus icons are hidden before the grid is told to
 * reposition.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConsumptionRankItem : MonoBehaviour
{
    public GameObject firstIcon;
    public GameObject secondIcon;
    public GameObject thirdIcon;
    public GameObject itemParent;
    public GameObject rewardItem;
    public UILabel rankLab;
    public UILabel nameLab;
    /// <summary>
    /// Pool of reward icon objects created lazily on the first Init; entries are hidden but never
    /// removed.
    /// </summary>
    List<GameObject> ItemObjs;

    /// <summary>
    /// name is only used when startRank equals endRank.
    /// </summary>
    public void Init(ConsumptionRankInfo info,string name=null)
    {
        if (info.startRank == info.endRank)//第一个排名 名字
        {
            nameLab.text = name;
            if (info.startRank == 1)
            {
                firstIcon.SetActive(true);
                secondIcon.SetActive(false);
                thirdIcon.SetActive(false);
                rankLab.gameObject.SetActive(false);
            }
            else if (info.startRank == 2)
            {
                firstIcon.SetActive(false);
                secondIcon.SetActive(true);
                thirdIcon.SetActive(false);
                rankLab.gameObject.SetActive(false);
            }
            else if (info.startRank == 3)
            {
                firstIcon.SetActive(false);
                secondIcon.SetActive(false);
                thirdIcon.SetActive(true);
                rankLab.gameObject.SetActive(false);
            }
            else
            {
                firstIcon.SetActive(false);
                secondIcon.SetActive(false);
                thirdIcon.SetActive(false);
                rankLab.gameObject.SetActive(true);
                // Ranks above 3, and zero or negative ones, show the number as text.
                rankLab.text = info.startRank.ToString();
            }
        }
        else
        {
            nameLab.text = string.Empty;
            firstIcon.SetActive(false);
            secondIcon.SetActive(false);
            thirdIcon.SetActive(false);
            rankLab.gameObject.SetActive(true);
            // Ranks 4 to 10, for example, show "4-10".
            rankLab.text = info.startRank + "-" + info.endRank;
        }
        //生成奖励列表
        if (ItemObjs == null)
        {
            ItemObjs = new List<GameObject>();
        }
        if (info.Items != null && info.Items.Count > 0)
        {
            for (int i = 0; i < info.Items.Count; i++)
            {
                // Reuses the pooled object at this index when one exists; otherwise a new one is
                // cloned from rewardItem and added to the pool.
                if (i < ItemObjs.Count)
                {
                    ItemObjs[i].SetActive(true);
                    KnapsackIconView view = ItemObjs[i].transform.Find("icon").GetComponent<KnapsackIconView>();
		            view.Refresh(info.Items[i].GetItemType(),true);
                    ItemObjs[i].transform.Find("num").GetComponent<UILabel>().text = info.Items[i].GetOffset().ToString();
                    Transform soultStone = ItemObjs[i].transform.Find("SoultStone");
                    // Item types inside the eidolon range, both ends inclusive, show the
                    // SoultStone marker and the icon's eidolon quality.
                    if(info.Items[i].GetItemType() >= (int)ItemType.ITEM_TYPE_EIDOLON_START && info.Items[i].GetItemType() <= (int)ItemType.ITEM_TYPE_EIDOLON_END)
                    {
                        soultStone.gameObject.SetActive(true);
                        view.CallMethod("ShowEidolonQuality", true);
                    }
                    else
                    {
                        soultStone.gameObject.SetActive(false);
                        view.CallMethod("CloseEidolonQuality", true);
                    }
                }
                else
                {
                    GameObject obj = NGUITools.AddChild(itemParent, rewardItem);
                    ItemObjs.Add(obj);
                    obj.SetActive(true);
                    KnapsackIconView view = obj.transform.Find("icon").GetComponent<KnapsackIconView>();
                    view.Refresh(info.Items[i].GetItemType(),true);
                    obj.transform.Find("num").GetComponent<UILabel>().text = info.Items[i].GetOffset().ToString();
                    Transform soultStone = obj.transform.Find("SoultStone");
                    if (info.Items[i].GetItemType() >= (int)ItemType.ITEM_TYPE_EIDOLON_START && info.Items[i].GetItemType() <= (int)ItemType.ITEM_TYPE_EIDOLON_END)
                    {
                        soultStone.gameObject.SetActive(true);
                        view.CallMethod("ShowEidolonQuality", true);
                    }
                    else
                    {
                        soultStone.gameObject.SetActive(false);
                        view.CallMethod("CloseEidolonQuality", true);
                    }
                }
            }
            // A row with 3 rewards followed by a row with 1 reuses the first object and hides the
            // other two.
            for (int i = info.Items.Count; i < ItemObjs.Count; i++)
            {
                ItemObjs[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < ItemObjs.Count; i++)
            {
                ItemObjs[i].SetActive(false);
            }
        }
        // Asks the grid to lay out the icons again after their visibility has changed.
        itemParent.GetComponent<UIGrid>().repositionNow = true;
    }
}
