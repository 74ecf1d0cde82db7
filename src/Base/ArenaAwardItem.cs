/*
 * Controls one arena reward entry. Create clones a prefab under a parent, activates it and fetches
 * its controller. The constructor caches the entry's icon sprite and count label. AnalyseAwardInfo
 * fills both from a JSON reward and shows the entry.
 */
using UnityEngine;
namespace Base{
public class ArenaAwardItem
{
    private LSharpBehavior mBehavior;

    private UISprite icon;

    private UILabel number;
    public ArenaAwardItem(LSharpBehavior behavior)
    {
        mBehavior = behavior;

        icon = mBehavior.GetSprite("arena_awardicon_sprite");

        number = mBehavior.GetLabel("arena_awardnumber_label");
    }

    public static ArenaAwardItem Create(GameObject preItem, GameObject parent)
    {
        GameObject newItem = NGUITools.AddChild(parent, preItem);
        newItem.SetActive(true);
        var behavior = BaseBehavior.GetControllerObj<ArenaAwardItem>(newItem);
        behavior.Init();
        return behavior;
    }

    public void Init()
    {
    }

    public GameObject gameObject
    {
        get { return mBehavior.gameObject; }
    }

    public void AnalyseAwardInfo(JsonValue rewardInfo)
    {
        // If the icon has a KnapsackIconView, it draws the icon from the integer "type". Otherwise
        // the "type" text is used directly as the sprite name.
        KnapsackIconView kiv = icon.GetComponent<KnapsackIconView>();
        if (kiv != null)
            kiv.Refresh(rewardInfo.Get("type").GetInt(), true);
        else
            icon.spriteName = rewardInfo.Get("type").ToString();
        number.text = rewardInfo.Get("num").ToString();
        // The entry is shown again only after it is filled.
        this.mBehavior.gameObject.SetActive(true);
    }
}
}
