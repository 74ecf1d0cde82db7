using UnityEngine;

/// <summary>
/// The icon of an item, eidolon or player head: the sprite named after the id on its background.
/// CallMethod calls its other methods by name.
/// </summary>
public class KnapsackIconView : MonoBehaviour
{
    private const string ICON_BG_FORMAT = "icon_bg_{0}";
    private const string EIDOLON_EFFECT = "eidolon_icon_effect";

    public UISprite icon_;
    public UISprite iconBg_;
    public GameObject eidolonQuality_;
    public bool isMakePixelPerfect_ = true;

    private GameObject eidolonEffect_;

    public void Refresh(int id, bool showQuality = true)
    {
        Refresh(id, 0, showQuality);
    }

    /// <summary>
    /// Shows the icon of the id; the background, in the frame of the rune level, only with
    /// showQuality.
    /// </summary>
    public void Refresh(int id, int runesLv, bool showQuality)
    {
        icon_.spriteName = id.ToString();
        if (isMakePixelPerfect_)
        {
            icon_.MakePixelPerfect();
        }
        if (iconBg_ != null)
        {
            iconBg_.spriteName = string.Format(ICON_BG_FORMAT, runesLv);
            iconBg_.gameObject.SetActive(showQuality);
        }
    }

    public void RefreshSize(int width, int height)
    {
        icon_.width = width;
        icon_.height = height;
    }

    public void SetDepth(int depth)
    {
        if (iconBg_ != null)
        {
            iconBg_.depth = depth;
        }
        icon_.depth = depth + 1;
    }

    public void CallMethod(string methodName, params object[] args)
    {
        if (!LSharpBehavior.CallOn(this, methodName, args))
        {
            BJDebug.LogError("KnapsackIconView: no method " + methodName);
        }
    }

    private void ShowEidolonQuality(bool isShow = true)
    {
        if (eidolonQuality_ != null)
        {
            eidolonQuality_.SetActive(isShow);
        }
    }

    private void CloseEidolonQuality(bool isClose = true)
    {
        ShowEidolonQuality(!isClose);
    }

    /// <summary>
    /// Puts the eidolon effect on the icon, or takes it off.
    /// </summary>
    private void CreateEidolonEffect(bool isCreate)
    {
        if (eidolonEffect_ != null)
        {
            Destroy(eidolonEffect_);
            eidolonEffect_ = null;
        }
        if (isCreate)
        {
            eidolonEffect_ = AssetBundleLoad.Instance.CreateGameObject(EIDOLON_EFFECT);
            NGUIUtility.SetParentToIdentity(eidolonEffect_, icon_.gameObject);
        }
    }

    private void RefreshGrayIconBg(bool isGray)
    {
        if (iconBg_ != null)
        {
            iconBg_.color = isGray ? Color.gray : Color.white;
        }
    }
}
