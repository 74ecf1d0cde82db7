/*
 * Create loads the tab prefab under the parent, keeps the owner's callback and calls Init with the
 * artifact uid. Init reads the artifact and the configs of its current and next star from
 * EidolonManager. The next star's config, kept in mNextConfig, decides whether the max mark or the
 * star button shows and which cost rows are listed. OnStarUp checks each cost against the knapsack
 * before sending STAR_UP_CMD. The reply updates the artifact, reruns Init and then tells the
 * owner.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The star tab of the artifact upgrade screen: the artifact's stars, the assist rate now and at
    /// the next star, and the cost of the next star. The star button spends the cost when the
    /// player holds all of it.
    /// </summary>
    public class ArtifactStarCtr
    {
        private const string TAB_PREFAB_NAME = "artifact_star_tab_obj";
        private const short STAR_UP_CMD = 30102;

        private LSharpBehavior mBehavior;
        private UILabel mStarLab;
        private UILabel mRateLab;
        private UILabel mNextRateLab;
        private GameObject mMaxObj;
        private GameObject mCostGrid;
        private GameObject mCostPre;
        private GameObject mStarBtn;
        private string mUid = string.Empty;
        /// <summary>
        /// Null when no next star exists or Init found no artifact, and OnStarUp then shows the max
        /// tip.
        /// </summary>
        private ArtifactStarConfig mNextConfig;
        private SystemDelegate.VoidDelegate mCallBack;

        public ArtifactStarCtr(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mStarLab = mBehavior.GetLabel("star_value_lab");
            mRateLab = mBehavior.GetLabel("assist_rate_lab");
            mNextRateLab = mBehavior.GetLabel("next_assist_rate_lab");
            mMaxObj = mBehavior.GetCtrl("star_max_obj");
            mCostGrid = mBehavior.GetCtrl("star_cost_grid");
            mCostPre = mBehavior.GetCtrl("star_cost_item");
            mStarBtn = mBehavior.GetCtrl("star_up_btn");
            mCostPre.SetActive(false);
            UIEventListener.Get(mStarBtn).onClick = OnStarUp;
        }

        public static ArtifactStarCtr Create(string uid, GameObject parent, SystemDelegate.VoidDelegate callBack)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(TAB_PREFAB_NAME);
            NGUIUtility.SetParent(go, parent);
            ArtifactStarCtr ctr = BaseBehavior.GetControllerObj<ArtifactStarCtr>(go);
            ctr.mCallBack = callBack;
            ctr.Init(uid);
            return ctr;
        }

        public void Init(string uid)
        {
            mUid = uid;
            // Cleared first so that a missing artifact leaves no stale cost for OnStarUp.
            mNextConfig = null;
            // Old cost rows are removed before any new ones are added.
            BJUtility.PurgeChildren(mCostGrid, false, false);
            ArtifactInfo info = EidolonManager.GetInstance().GetArtifactInfo(uid);
            if (info == null)
            {
                mStarLab.text = string.Empty;
                mRateLab.text = string.Empty;
                mNextRateLab.text = string.Empty;
                mMaxObj.SetActive(false);
                return;
            }
            mStarLab.text = BJUtility.CreateStar(info.star, "bqx|");
            ArtifactStarConfig cur = EidolonManager.GetInstance().GetArtifactStarConfig(info.id, info.star);
            mRateLab.text = RateText(cur);
            // With no config for the next star the artifact has all its stars.
            mNextConfig = EidolonManager.GetInstance().GetArtifactStarConfig(info.id, info.star + 1);
            mMaxObj.SetActive(mNextConfig == null);
            mStarBtn.SetActive(mNextConfig != null);
            mNextRateLab.text = mNextConfig == null ? string.Empty : RateText(mNextConfig);
            if (mNextConfig == null)
            {
                return;
            }
            // Each cost item is shown by a copy of the hidden cost template.
            foreach (KnapsackItem cost in mNextConfig.costInfo)
            {
                GameObject go = NGUITools.AddChild(mCostGrid, mCostPre);
                go.SetActive(true);
                BaseBehavior.GetControllerObj<KnapsackItemController>(go).Refresh(cost, true);
            }
            mCostGrid.GetComponent<UIGrid>().Reposition();
        }

        // assistRate is in thousandths: 250 shows as 25%.
        private static string RateText(ArtifactStarConfig config)
        {
            // A missing config shows 0%. The float division keeps tenths, so 255 shows as 25.5%.
            int rate = config == null ? 0 : config.assistRate;
            return (rate / 10f) + "%";
        }

        private void OnStarUp(GameObject go)
        {
            if (mNextConfig == null)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("artifact_star_max_tip"), true);
                return;
            }
            // The first item the player holds too little of shows its not-enough tip, and nothing
            // is sent.
            foreach (KnapsackItem cost in mNextConfig.costInfo)
            {
                // GetOffset is the needed count, compared here with the count held of that item
                // type.
                if (KnapsackManager.GetInstance().GetPack().GetItemNum(cost.GetItemType()) < cost.GetOffset())
                {
                    WeakTipController.Create(GlobalConfig.GetKnapsackNotEnoughTip(cost.GetItemType(), true), true);
                    return;
                }
            }
            SocketNetCommand cmd = new SocketNetCommand(STAR_UP_CMD, OnStarUpSuccess);
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            cmd.AddField("id", mUid);
            SocketManager.GetInstance().Send(cmd);
        }

        private void OnStarUpSuccess(JsonValue json)
        {
            // The reply goes to RewardManager before the artifact is updated and the tab is
            // rebuilt.
            RewardManager.GetInstance().ProcessCurrency(json, false, false);
            if (json.HasKey("artifact"))
            {
                EidolonManager.GetInstance().AddOrUpdataArtifactInfo(json.Get("artifact"));
            }
            // Init rebuilds from the updated artifact, so it must follow the update, and the
            // owner's callback runs after it.
            Init(mUid);
            if (mCallBack != null)
            {
                mCallBack();
            }
        }
    }
}
