/*
 * Create clones the template under a parent and fills the icon, level, stars, health slider and
 * nature sprite. The three state setters all go through SetState, which toggles the up and dead
 * marks. It fades the widget to mGreyAlpha when either mark is on, and otherwise sets full alpha
 * 1. SetDead also turns off selection through the base class.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// A unit icon of a lineup list with the unit's remaining health and nature: in the lineup or
    /// dead it is shown faded (greyAlpha) and a dead one takes no clicks.
    /// </summary>
    public class SIEmbattleIconCtrl : BaseEmbattleIconCtrl
    {
        private KnapsackIconView mIcon;
        private UILabel mLevelLab;
        private UILabel mStarLab;
        private UISprite mNatureSprite;
        private UISlider mHpSlider;
        private GameObject mUpMark;
        private GameObject mDeadMark;
        private UIWidget mWidget;
        /// <summary>
        /// The faded alpha for the up and dead states, given per icon at Create.
        /// </summary>
        private float mGreyAlpha;

        public SIEmbattleIconCtrl(LSharpBehavior behavior) : base(behavior)
        {
            mIcon = mBehavior.GetCtrl("embattle_icon_view").GetComponent<KnapsackIconView>();
            mLevelLab = mBehavior.GetLabel("embattle_level_label");
            mStarLab = mBehavior.GetLabel("embattle_star_label");
            mNatureSprite = mBehavior.GetSprite("embattle_nature_sprite");
            mHpSlider = mBehavior.GetSlider("embattle_hp_slider");
            mUpMark = mBehavior.GetCtrl("embattle_up_mark");
            mDeadMark = mBehavior.GetCtrl("embattle_dead_mark");
            // The root may have no UIWidget, and SetState checks for that before fading.
            mWidget = mBehavior.GetComponent<UIWidget>();
        }

        public static SIEmbattleIconCtrl Create(GameObject preItem, GameObject parent, int unitId, int level, int star, int nature,
            float hpRate, int index, float greyAlpha)
        {
            GameObject go = NGUITools.AddChild(parent, preItem);
            go.SetActive(true);
            SIEmbattleIconCtrl ctrl = BaseBehavior.GetControllerObj<SIEmbattleIconCtrl>(go);
            // mUnitId is the base class field that holds the unit this icon stands for.
            ctrl.mUnitId = unitId;
            ctrl.mGreyAlpha = greyAlpha;
            ctrl.mIcon.Refresh(unitId);
            ctrl.mLevelLab.text = level.ToString();
            // The star value goes through GetEidolonStarStep before it is drawn, so the shown
            // stars are the step, not the raw star.
            ctrl.mStarLab.text = BJUtility.CreateStar(GlobalConfig.GetInstance().GetEidolonStarStep(star));
            ctrl.mHpSlider.value = hpRate;
            ctrl.RefreshNature(nature);
            return ctrl;
        }

        public void RefreshNature(int nature)
        {
            // The sprite name is nature_ followed by the value, e.g. 2 gives nature_2.
            mNatureSprite.spriteName = "nature_" + nature;
        }

        public void SetInEmbattle()
        {
            SetState(true, false);
        }

        public void SetNoInEmbattle()
        {
            SetState(false, false);
        }

        public void SetDead()
        {
            SetState(false, true);
            // Only this setter changes selectability. The other two setters do not turn it back
            // on, so a dead icon stays unselectable.
            SetSelectable(false);
        }

        private void SetState(bool isUp, bool isDead)
        {
            mUpMark.SetActive(isUp);
            mDeadMark.SetActive(isDead);
            if (mWidget != null)
            {
                // With greyAlpha 0.5, an up or dead icon gets 0.5 and any other gets 1.
                mWidget.alpha = isUp || isDead ? mGreyAlpha : 1f;
            }
        }
    }
}
