using System.Collections.Generic;
using UnityEngine;

public static class NGUIUtility
{
    /// <summary>
    /// Hangs go under parent as Transform.parent does (its world place stays) and gives it the
    /// parent's layer.
    /// </summary>
    public static void SetParent(this GameObject go, GameObject parent)
    {
        go.transform.parent = parent.transform;
        go.layer = parent.layer;
    }

    /// <summary>
    /// Hangs go under parent at the parent's origin, unrotated and unscaled.
    /// </summary>
    public static void SetParentToIdentity(GameObject go, GameObject parent)
    {
        SetParent(go, parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Hangs go under parent keeping its own local position, rotation and scale.
    /// </summary>
    public static void ResetObjPos(GameObject go, GameObject parent)
    {
        go.transform.SetParent(parent.transform, false);
        go.layer = parent.layer;
    }

    /// <summary>
    /// Destroys the children; they leave the hierarchy at once.
    /// </summary>
    public static void ClearChildren(GameObject go)
    {
        go.PurgeChildren(false, true);
    }

    /// <summary>
    /// Puts the panels under go just above depth, keeping their order.
    /// </summary>
    public static void AdjustPanelDepth(GameObject go, int depth, bool includeInactive)
    {
        List<UIPanel> panels = new List<UIPanel>(go.GetComponentsInChildren<UIPanel>(includeInactive));
        panels.Sort((a, b) => a.depth.CompareTo(b.depth));
        for (int i = 0; i < panels.Count; i++)
        {
            panels[i].depth = depth + 1 + i;
        }
    }

    public static void SetSprite(string spriteName, Transform t)
    {
        t.GetComponent<UISprite>().spriteName = spriteName;
    }

    /// <summary>
    /// Shows the sprite of that name from the atlas view of that name.
    /// </summary>
    public static void SetAtlas(string atlasName, Transform t, string spriteName)
    {
        UISprite sprite = t.GetComponent<UISprite>();
        GameObject atlasObj = AssetBundleLoad.Instance.LoadObject<GameObject>(atlasName, ".prefab");
        if (atlasObj != null)
        {
            sprite.atlas = atlasObj.GetComponent<UIAtlas>();
        }
        sprite.spriteName = spriteName;
    }

    /// <summary>
    /// An image with words on it: takes the current language's version of the sprite (its name with
    /// the language suffix) when the atlas has one.
    /// </summary>
    public static void RefreshSprite(UISprite sprite)
    {
        string suffix = LanguageManager.GetInstance().GetLanguageSuffix();
        string spriteName = sprite.spriteName + suffix;
        if (sprite.atlas != null && !sprite.spriteName.EndsWith(suffix) && sprite.atlas.GetSprite(spriteName) != null)
        {
            sprite.spriteName = spriteName;
        }
    }

    /// <summary>
    /// The same for a texture: the texture named with the language suffix, when there is one.
    /// </summary>
    public static void RefreshTexture(UITexture texture)
    {
        if (texture.mainTexture == null)
        {
            return;
        }
        string suffix = LanguageManager.GetInstance().GetLanguageSuffix();
        if (texture.mainTexture.name.EndsWith(suffix))
        {
            return;
        }
        Texture local = Resources.Load<Texture>(AssetBundleLoad.FOLDER + texture.mainTexture.name + suffix);
        if (local != null)
        {
            texture.mainTexture = local;
        }
    }
}
