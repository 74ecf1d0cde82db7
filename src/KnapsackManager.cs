using System.Collections;
using UnityEngine;

/// <summary>
/// The player's knapsack: item counts, currencies and the stamina cap. It is filled from the game
/// profile that "fetch_player_info" carries ("knapsack": [{"type", "num"}], "maxPp"); rewards and
/// costs change it through RewardManager.
/// </summary>
public class KnapsackManager : IBaseManager
{
    private const string ICON_VIEW_PREFAB = "KnapsackIconView";

    private static KnapsackManager instance_;

    private KnapsackPack pack_ = new KnapsackPack();
    private int maxPp_;

    public static KnapsackManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new KnapsackManager();
        }
        return instance_;
    }

    public IEnumerator Init()
    {
        EventNotificationCenter.GetInstance().AddListener<JsonValue>("fetch_player_info", NetLoadInfo);
        yield return 0;
    }

    public void Clear()
    {
        EventNotificationCenter.GetInstance().RemoveListener<JsonValue>("fetch_player_info", NetLoadInfo);
        pack_.Clear();
        maxPp_ = 0;
    }

    private void NetLoadInfo(JsonValue json)
    {
        pack_.Clear();
        JsonValue items = json.Get("knapsack");
        for (int i = 0; i < items.GetLength(); i++)
        {
            pack_.SetItemNum(items.Get(i).Get("type").GetInt(), items.Get(i).Get("num").GetInt());
        }
        maxPp_ = json.Get("maxPp").GetInt();
    }

    public KnapsackPack GetPack()
    {
        return pack_;
    }

    public KnapsackItem GetItem(int itemType)
    {
        return pack_.GetItem(itemType);
    }

    public int GetItemNum(int itemType)
    {
        return pack_.GetItemNum(itemType);
    }

    public int GetCoin()
    {
        return pack_.GetItemNum(BaseKnapsackType.Coin);
    }

    public int GetDiamond()
    {
        return pack_.GetItemNum(BaseKnapsackType.Diamond);
    }

    public int GetMaxPp()
    {
        return maxPp_;
    }

    public void SetMaxPp(int maxPp)
    {
        maxPp_ = maxPp;
    }

    public string GetItemName(int itemType)
    {
        return LanguageManager.GetInstance().GetText("knapsack_item_" + itemType);
    }

    /// <summary>
    /// Whether the knapsack holds at least the item's offset, the amount a cost takes.
    /// </summary>
    public bool IsItemEnough(KnapsackItem item)
    {
        return pack_.GetItemNum(item.GetItemType()) >= item.GetOffset();
    }

    public bool IsEquipmentKnapsack(int itemType)
    {
        return itemType >= KnapsackItem.EQUIP_MIN && itemType <= KnapsackItem.EQUIP_MAX;
    }

    /// <summary>
    /// Builds an item icon with its quality background under the parent.
    /// </summary>
    public KnapsackIconView CreateIconBgView(int itemType, GameObject parent, bool isShowQuality = true, bool isMakePixelPerfect = true)
    {
        GameObject go = AssetBundleLoad.Instance.CreateGameObject(ICON_VIEW_PREFAB);
        NGUIUtility.SetParent(go, parent);
        KnapsackIconView view = go.GetComponent<KnapsackIconView>();
        view.isMakePixelPerfect_ = isMakePixelPerfect;
        view.Refresh(itemType, isShowQuality);
        return view;
    }
}
