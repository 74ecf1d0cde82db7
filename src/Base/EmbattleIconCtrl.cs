using UnityEngine;

namespace Base
{
    /// <summary>
    /// Unit icon of a lineup list: the unit's picture, level and stars, and a mark while the unit
    /// stands in the lineup.
    /// </summary>
    public class EmbattleIconCtrl : BaseEmbattleIconCtrl
    {
        private KnapsackIconView mIcon;
        private UILabel mLevelLab;
        private UILabel mStarLab;
        private GameObject mUpMark;

        public EmbattleIconCtrl(LSharpBehavior behavior) : base(behavior)
        {
            mIcon = mBehavior.GetCtrl("embattle_icon_view").GetComponent<KnapsackIconView>();
            mLevelLab = mBehavior.GetLabel("embattle_level_label");
            mStarLab = mBehavior.GetLabel("embattle_star_label");
            mUpMark = mBehavior.GetCtrl("embattle_up_mark");
        }

        public static EmbattleIconCtrl Create(GameObject preItem, GameObject parent, int unitId, int level, int star, int nature, int index)
        {
            GameObject go = NGUITools.AddChild(parent, preItem);
            go.SetActive(true);
            EmbattleIconCtrl ctrl = BaseBehavior.GetControllerObj<EmbattleIconCtrl>(go);
            ctrl.Init(unitId, level, star);
            return ctrl;
        }

        private void Init(int unitId, int level, int star)
        {
            mUnitId = unitId;
            mIcon.Refresh(unitId);
            mLevelLab.text = level.ToString();
            mStarLab.text = BJUtility.CreateStar(GlobalConfig.GetInstance().GetEidolonStarStep(star));
        }

        /// <summary>
        /// isUp: the unit can still be put up, so the in-lineup mark is hidden.
        /// </summary>
        public void SetIconState(bool isUp)
        {
            mUpMark.SetActive(!isUp);
        }
    }
}
