/*
 * Shows one icon sprite chosen by numeric id. Create clones a template under a parent, switches it
 * on and applies the id.
 */
using UnityEngine;

public class IconItemController : MonoBehaviour
{

    public UISprite uiSprite;
    private int iconId_;

    public static IconItemController Create(GameObject parent, GameObject preIconItem, int iconId)
    {
        GameObject item = NGUITools.AddChild(parent, preIconItem);
        item.SetActive(true);
        IconItemController iconController = item.GetComponent<IconItemController>();
        iconController.Refresh(iconId);
        return iconController;
    }

    public void Refresh(int iconId)
    {
        iconId_ = iconId;
        // The sprite name is the id in decimal, so id 12 selects the sprite "12".
        uiSprite.spriteName = iconId.ToString();
    }

    public int GetIconId()
    {
        return iconId_;
    }
}
