using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling list of count entries shown on at most buildCount item objects, built in fewContainer
/// and filled through the init delegate with each entry's index. As the scroll view's panel moves,
/// the items are filled again with the entries scrolled to.
/// </summary>
public class UIEndlessList : MonoBehaviour
{
    public UIScrollView scrollView;
    public UIGrid fewContainer;
    public int buildCount = 10;
    // The item template of the two-argument Init.
    public GameObject preItem;

    private SystemDelegate.InitItemDelegate initItem_;
    private GameObject preItem_;
    private List<Transform> items_ = new List<Transform>();
    private int totalCount_;
    private int firstIndex_;

    public void Init(SystemDelegate.InitItemDelegate onInitItem, int count)
    {
        Init(onInitItem, count, preItem);
    }

    public void Init(SystemDelegate.InitItemDelegate onInitItem, int count, GameObject preItem)
    {
        initItem_ = onInitItem;
        preItem_ = preItem;
        fewContainer.gameObject.PurgeChildren(false, true);
        items_.Clear();
        Reposition(count);
    }

    /// <summary>
    /// Starts the list again from its first entry with count entries.
    /// </summary>
    public void Reposition(int count)
    {
        totalCount_ = count;
        firstIndex_ = 0;
        while (items_.Count < Mathf.Min(count, buildCount))
        {
            GameObject go = NGUITools.AddChild(fewContainer.gameObject, preItem_);
            go.SetActive(true);
            items_.Add(go.transform);
        }
        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }
        UpdateItem();
        fewContainer.Reposition();
    }

    /// <summary>
    /// Fills every item again with its entry; items past the last entry are hidden.
    /// </summary>
    public void UpdateItem()
    {
        for (int i = 0; i < items_.Count; i++)
        {
            int index = firstIndex_ + i;
            items_[i].gameObject.SetActive(index < totalCount_);
            if (index < totalCount_)
            {
                initItem_(items_[i].gameObject, index);
            }
        }
    }

    public int GetItemIndex(Transform item)
    {
        return firstIndex_ + items_.IndexOf(item);
    }

    private void Update()
    {
        if (scrollView == null || initItem_ == null || totalCount_ <= items_.Count)
        {
            return;
        }
        Vector2 offset = scrollView.panel.clipOffset;
        float scrolled = scrollView.movement == UIScrollView.Movement.Vertical
            ? -offset.y / fewContainer.cellHeight
            : offset.x / fewContainer.cellWidth;
        int first = Mathf.Clamp(Mathf.FloorToInt(scrolled), 0, totalCount_ - items_.Count);
        if (first != firstIndex_)
        {
            firstIndex_ = first;
            UpdateItem();
        }
    }
}
