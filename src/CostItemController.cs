/*
 * Builds and fills a cost display. Create instantiates the "CostItem" asset under a parent, takes
 * its CostItemController component and passes the RewardInfo to Init, which stores it and calls
 * RefreshInfo. RefreshInfo shows the coin or diamond widget with its amount and then lays the
 * table out again.
 */
using UnityEngine;

public class CostItemController : MonoBehaviour
{
    public GameObject coin;
    public UILabel coinVal;
    public GameObject diamond;
    public UILabel diamondVal;
    private RewardInfo rewardInfo_;

    public CostItemController()
    {

    }

    public static CostItemController Create(GameObject parent, RewardInfo rewardInfo)
    {
        GameObject obj = AssetBundleLoad.Instance.CreateGameObject("CostItem");
        NGUIUtility.SetParent(obj, parent);
        CostItemController costController = obj.GetComponent<CostItemController>();
        costController.Init(rewardInfo);
        return costController;
    }

    private void Init(RewardInfo rewardInfo)
    {
        rewardInfo_ = rewardInfo;
        RefreshInfo();
    }

    public void RefreshInfo()
    {
        // Only item types 1001 (coin) and 1002 (diamond) are shown; any other cost type is
        // skipped.
        foreach (KnapsackItem costItem in rewardInfo_.GetCostItems())
        {
            if (costItem.GetItemType() == 1001)
            {
                coin.gameObject.SetActive(true);
                coinVal.text = costItem.GetNum().ToString();
            }
            else if (costItem.GetItemType() == 1002)
            {
                diamond.gameObject.SetActive(true);
                diamondVal.text = costItem.GetNum().ToString();
            }
        }
        // Runs after the widgets are switched on so the table places only the active ones; the
        // object needs a UITable component.
        gameObject.GetComponent<UITable>().Reposition();
    }
}
