using UnityEngine;

namespace Base
{
    /// <summary>
    /// The rank tab of the artifact upgrade screen: the artifact's step, its step exp against the
    /// next step's need, and the step exp items of artifactStepExpTypeInfo. Clicking an item feeds
    /// one of it to the artifact, until the last step.
    /// </summary>
    public class ArtifactStepCtr
    {
        private const string TAB_PREFAB_NAME = "artifact_step_tab_obj";
        private const short STEP_UP_CMD = 30103;

        private LSharpBehavior mBehavior;
        private UILabel mStepLab;
        private UILabel mExpLab;
        private UILabel mLevelLimitLab;
        private GameObject mMaxObj;
        private GameObject mItemGrid;
        private GameObject mItemPre;
        private string mUid = string.Empty;
        private bool mIsMax;
        private SystemDelegate.VoidDelegate mCallBack;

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

        public void Init(string uid)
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

            JsonValue config = JsonUtility.ToObjectFromJS(GlobalConfig.GetInstance().GetGameValueByKey("artifactStepExpTypeInfo"));
            for (int i = 0; i < config.GetLength(); i++)
            {
                int type = config.Get(i).Get("type").GetInt();
                GameObject go = NGUITools.AddChild(mItemGrid, mItemPre);
                go.SetActive(true);
                // The item type is kept in the name for the click handler.
                go.name = type.ToString();
                BaseBehavior.GetControllerObj<KnapsackItemController>(go).Refresh(KnapsackManager.GetInstance().GetPack().GetItem(type), true);
                UIEventListener.Get(go).onClick = OnUseItem;
            }
            mItemGrid.GetComponent<UIGrid>().Reposition();
        }

        private void OnUseItem(GameObject go)
        {
            int type = int.Parse(go.name);
            if (mIsMax)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("artifact_step_max_tip"), true);
                return;
            }
            if (KnapsackManager.GetInstance().GetPack().GetItemNum(type) <= 0)
            {
                WeakTipController.Create(GlobalConfig.GetKnapsackNotEnoughTip(type, true), true);
                return;
            }
            SocketNetCommand cmd = new SocketNetCommand(STEP_UP_CMD, OnStepUpSuccess);
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            cmd.AddField("id", mUid);
            cmd.AddField("itemId", type);
            cmd.AddField("num", 1);
            SocketManager.GetInstance().Send(cmd);
        }

        private void OnStepUpSuccess(JsonValue json)
        {
            RewardManager.GetInstance().ProcessCurrency(json, false, false);
            if (json.HasKey("artifact"))
            {
                EidolonManager.GetInstance().AddOrUpdataArtifactInfo(json.Get("artifact"));
            }
            Init(mUid);
            if (mCallBack != null)
            {
                mCallBack();
            }
        }
    }
}
