using UnityEngine;

namespace Base
{
    /// <summary>
    /// The rank tab of the artifact upgrade screen: the artifact's step, its step exp against the
    /// next step's need, and the step exp items of artifactStepExpTypeInfo. Clicking an item feeds
    /// one of it to the artifact, until the last step.
    /// </summary>
    public class ArtifactStepCtr : ArtifactItemFeedCtr
    {
        private const string TAB_PREFAB_NAME = "artifact_step_tab_obj";
        private const short STEP_UP_CMD = 30103;

        private UILabel mStepLab;
        private UILabel mExpLab;
        private UILabel mLevelLimitLab;
        private GameObject mMaxObj;
        private bool mIsMax;

        public ArtifactStepCtr(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mStepLab = mBehavior.GetLabel("step_value_lab");
            mExpLab = mBehavior.GetLabel("step_exp_value_lab");
            mLevelLimitLab = mBehavior.GetLabel("next_level_limit_lab");
            mMaxObj = mBehavior.GetCtrl("step_max_obj");
            mItemGrid = mBehavior.GetCtrl("step_item_grid");
            mItemPre = mBehavior.GetCtrl("step_item");
            mItemPre.SetActive(false);
        }

        public static ArtifactStepCtr Create(string uid, GameObject parent, SystemDelegate.VoidDelegate callBack)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(TAB_PREFAB_NAME);
            NGUIUtility.SetParent(go, parent);
            ArtifactStepCtr ctr = BaseBehavior.GetControllerObj<ArtifactStepCtr>(go);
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
                mStepLab.text = string.Empty;
                mExpLab.text = string.Empty;
                mLevelLimitLab.text = string.Empty;
                mMaxObj.SetActive(false);
                return;
            }
            mStepLab.text = "+" + info.step;
            // With no config for the next step the artifact is at its last step.
            ArtifactStepConfig next = EidolonManager.GetInstance().GetArtifactStepConfig(info.id, info.step + 1);
            mIsMax = next == null;
            mMaxObj.SetActive(mIsMax);
            mExpLab.text = mIsMax ? info.stepExp.ToString() : info.stepExp + "/" + next.needExp;
            mLevelLimitLab.text = mIsMax ? string.Empty : "Lv." + next.levelLimit;

            ShowItems("artifactStepExpTypeInfo");
        }

        protected override short FeedCommand()
        {
            return STEP_UP_CMD;
        }

        protected override string RefusalTip()
        {
            return mIsMax ? LanguageManager.GetInstance().GetText("artifact_step_max_tip") : null;
        }
    }
}
