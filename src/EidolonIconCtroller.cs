/*
 * Reusable behaviour for an eidolon icon with optional level and star labels. Refresh with id 0
 * hides the icon and labels and shows pushObj instead. Any other id shows them and redraws the
 * icon; the one-argument form also reads level and stars from the owned EidolonInfo. Clicks on the
 * object are forwarded to clickIconDel when it is set.
 */
using UnityEngine;
using Game.UI;

/**很丑，因为是各处相干复用，要简单，就越简单越好*/
public class EidolonIconCtroller : MonoBehaviour
{
    public KnapsackIconView iconView;//靠背图标上的小图头像
    public UILabel levelLab;
    public UILabel starLab;
    public GameObject pushObj;
    /// <summary>
    /// Optional click callback, invoked by OnClickIcon.
    /// </summary>
    public SystemDelegate.VoidDelegate clickIconDel;

	// Use this for initialization
    public void Awake()
    {
        // The click handler is bound in Awake, so it is in place before any Refresh call.
        UIEventListener.Get(this.gameObject).onClick = OnClickIcon;
    }

    /**刷新显示：主目的是显示魔灵图片。使是背景、名，资质，属性等<可为0>*/
    public void Refresh(int id)
    {
        if (id == 0)
        {
            ShowAct(false);
            return;
        }
        ShowAct(true);
        if (iconView)
        {
            iconView.Refresh(id, false);
        }
        // This overload reads level and stars from EidolonManager's owned record for the id.
        EidolonInfo info = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(id);
        if (levelLab)
        {
            levelLab.text = info.GetLevel().ToString();
        }
        if (starLab)
        {
            starLab.text = BJUtility.CreateQualityStarMini(info.GetStar());
        }
    }
    /**刷新显示：主目的是显示魔灵图片。使是背景、名，资质，属性等，星级*/
    public void Refresh(int id,int runeLv,bool showQ)
    {
        if (id == 0)
        {
            ShowAct(false);
            return;
        }
        ShowAct(true);
        if (iconView)
        {
            // This overload redraws only the icon with the given rune level and quality flag; the
            // labels keep their previous text.
            iconView.Refresh(id,runeLv,showQ);
        }
    }
    /**刷新显示、*/
    private void ShowAct(bool isAct)
    {
        // Each object is toggled only when its state differs. The icon background follows the
        // icon, and pushObj always shows the opposite of isAct.
        if (this.iconView && this.iconView.gameObject.activeSelf != isAct)
        {
            this.iconView.gameObject.SetActive(isAct);
            if (this.iconView.iconBg_ && this.iconView.iconBg_.gameObject.activeSelf != isAct)
            {
                this.iconView.iconBg_.gameObject.SetActive(isAct);
            }
        }
        if (this.levelLab && this.levelLab.gameObject.activeSelf != isAct)
        {
            levelLab.gameObject.SetActive(isAct);
        }
        if (this.starLab && this.starLab.gameObject.activeSelf != isAct)
        {
            this.starLab.gameObject.SetActive(isAct);
        }
        if (pushObj)
        {
            pushObj.SetActive(!isAct);
        }
    }

    public void OnClickIcon(GameObject go)
    {
        if (clickIconDel != null)
        {
            clickIconDel();
        }
    }
}
