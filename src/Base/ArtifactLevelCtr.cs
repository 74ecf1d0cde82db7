using UnityEngine;

namespace Base
{
    /// <summary>
    /// The level tab of the artifact upgrade screen: the artifact's level and exp, and the exp items
    /// of artifactExpTypeInfo. Clicking an item feeds one of it to the artifact, up to the level limit
    /// of its current step.
    /// </summary>
    public class ArtifactLevelCtr : ArtifactItemFeedCtr
    {
        private const string TAB_PREFAB_NAME = "artifact_level_tab_obj";
        // Level, star and step requests come before the assist request (30104), in tab order.
        private const short LEVEL_UP_CMD = 30101;

        private UILabel mLevelLab;
        private UILabel mExpLab;
        private UILabel mLimitLab;
        private bool mIsLimit;

        public ArtifactLevelCtr(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mLevelLab = mBehavior.GetLabel("level_value_lab");
            mExpLab = mBehavior.GetLabel("exp_value_lab");
            mLimitLab = mBehavior.GetLabel("level_limit_lab");
            mItemGrid = mBehavior.GetCtrl("exp_item_grid");
            mItemPre = mBehavior.GetCtrl("exp_item");
            mItemPre.SetActive(false);
        }

        public static ArtifactLevelCtr Create(string uid, GameObject parent, SystemDelegate.VoidDelegate callBack)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(TAB_PREFAB_NAME);
            NGUIUtility.SetParent(go, parent);
            ArtifactLevelCtr ctr = BaseBehavior.GetControllerObj<ArtifactLevelCtr>(go);
            ctr.mCallBack = callBack;
            ctr.Init(uid);
            return ctr;
        }

        public override void Init(string uid)
        {
            mUid = uid;
            BJUtility.PurgeChildren(mItemGrid, false, false);
            ArtifactInfo info = EidolonManager.GetInstance().GetArtifactInfo(uid);
            if (info == null)
            {
                mLevelLab.text = string.Empty;
                mExpLab.text = string.Empty;
                mLimitLab.gameObject.SetActive(false);
                return;
            }
            mLevelLab.text = "Lv." + info.level;
            mExpLab.text = info.exp.ToString();
            // The current step caps the level; without a step config there is no cap.
            ArtifactStepConfig stepConfig = EidolonManager.GetInstance().GetArtifactStepConfig(info.id, info.step);
            mIsLimit = stepConfig != null && info.level >= stepConfig.levelLimit;
            mLimitLab.gameObject.SetActive(mIsLimit);
            mLimitLab.text = LanguageManager.GetInstance().GetText("artifact_level_limit_tip");

            ShowItems("artifactExpTypeInfo");
        }

        protected override short FeedCommand()
        {
            return LEVEL_UP_CMD;
        }

        protected override string RefusalTip()
        {
            return mIsLimit ? LanguageManager.GetInstance().GetText("artifact_level_limit_tip") : null;
        }
    }
}
