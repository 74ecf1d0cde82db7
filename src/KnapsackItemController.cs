/*
 * Fills and drives one item cell. The constructor finds the icon view, the three labels and the
 * frame through the LSharpBehavior and hooks the cell's click. Refresh then fills them from a
 * KnapsackItem. Create copies the prefab under a parent, activates the copy and refreshes the
 * controller that GetControllerObj returns for it. Refresh clears the star text, so
 * RefreshEquipmentStar has to come after it. OnClick reads the item and the tip flag that Refresh
 * stored.
 */
using UnityEngine;

/// <summary>
/// Controller of an item cell (a view with an LSharpBehavior naming this class): the item's icon,
/// name, amount and stars. With isShowTip a click on the cell shows the item's name.
/// </summary>
public class KnapsackItemController
{
    private const string SMALL_ATLAS_SUFFIX = "_small";

    private LSharpBehavior mBehavior;
    private KnapsackIconView mIconView;
    private UILabel mNameLabel;
    private UILabel mNumLabel;
    private UILabel mStarLabel;
    private GameObject mKuang;
    private KnapsackItem mItem;
    private bool mIsShowTip;

    public KnapsackItemController(LSharpBehavior behavior)
    {
        mBehavior = behavior;
        mIconView = mBehavior.GetCtrl("knapsack_item_icon").GetComponent<KnapsackIconView>();
        mNameLabel = mBehavior.GetLabel("knapsack_item_name_label");
        mNumLabel = mBehavior.GetLabel("knapsack_item_num_label");
        mStarLabel = mBehavior.GetLabel("knapsack_item_star_label");
        mKuang = mBehavior.GetCtrl("knapsack_item_kuang");
        // The handler sits on the cell's root object, so a click anywhere on the cell reaches
        // OnClick; the assignment replaces any earlier onClick there.
        UIEventListener.Get(mBehavior.gameObject).onClick = OnClick;
    }

    /// <summary>
    /// A cell for the item, copied from prefab under parent.
    /// </summary>
    public static GameObject Create(GameObject prefab, GameObject parent, KnapsackItem item, bool isShowName = true, bool isShowTip = false)
    {
        GameObject go = NGUITools.AddChild(parent, prefab);
        go.SetActive(true);
        go.GetControllerObj<KnapsackItemController>().Refresh(item, isShowName, isShowTip);
        return go;
    }

    public void Refresh(KnapsackItem item, bool isShowName, bool isShowTip = false)
    {
        mItem = item;
        mIsShowTip = isShowTip;
        mIconView.Refresh(item.GetItemType(), true);
        // A count shows only above one: an offset of 5 shows "5", while 1, 0 or a negative value
        // leaves the label empty.
        mNumLabel.text = item.GetOffset() > 1 ? item.GetOffset().ToString() : string.Empty;
        mNameLabel.text = KnapsackManager.GetInstance().GetItemName(item.GetItemType());
        // The name text is filled even when the label is hidden, so showing it later needs no
        // refresh.
        mNameLabel.gameObject.SetActive(isShowName);
        mStarLabel.text = string.Empty;
    }

    public KnapsackItem GetItem()
    {
        return mItem;
    }

    public KnapsackIconView GetIconView()
    {
        return mIconView;
    }

    public void RefreshEquipmentStar(int star, string starText)
    {
        mStarLabel.text = BJUtility.CreateStar(star, starText);
    }

    public void RefreshNameColor(Color color)
    {
        mNameLabel.color = color;
    }

    /// <summary>
    /// Shows the icon from the small icons' atlas (the icon atlas's name with "_small").
    /// </summary>
    public void RefreshSmallAtlas(bool isSmall = true)
    {
        UIAtlas atlas = mIconView.icon_.atlas;
        // An atlas whose name already ends in "_small" is left alone, so a second call won't look
        // for a "_small_small" prefab; false does nothing and doesn't bring back the normal atlas.
        if (!isSmall || atlas == null || atlas.name.EndsWith(SMALL_ATLAS_SUFFIX))
        {
            return;
        }
        GameObject small = AssetBundleLoad.Instance.LoadObject<GameObject>(atlas.name + SMALL_ATLAS_SUFFIX, ".prefab");
        // If the small prefab can't be loaded, the current atlas stays.
        if (small != null)
        {
            mIconView.icon_.atlas = small.GetComponent<UIAtlas>();
        }
    }

    public void RefreshIconView(bool isGray)
    {
        mIconView.icon_.color = isGray ? Color.gray : Color.white;
    }

    public void SetIconKuangAndNumState(bool isShowKuang, bool isShowNum)
    {
        mKuang.SetActive(isShowKuang);
        mNumLabel.gameObject.SetActive(isShowNum);
    }

    private void OnClick(GameObject go)
    {
        // Before any Refresh mItem is null, so a click then does nothing.
        if (mIsShowTip && mItem != null)
        {
            BasicWidgetFactory.GetInstance().CreateWeakTip(KnapsackManager.GetInstance().GetItemName(mItem.GetItemType()));
        }
    }
}
