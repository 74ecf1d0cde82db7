using UnityEngine;

namespace Base
{
    /// <summary>
    /// The level tab of the artifact upgrade screen: the artifact's level and exp, and the exp items
    /// of artifactExpTypeInfo. Clicking an item feeds one of it to the artifact, up to the level limit
    /// of its current step.
    /// </summary>
    public class ArtifactLevelCtr
    {
        private const string TAB_PREFAB_NAME = "artifact_level_tab_obj";
        // Level, star and step requests come before the assist request (30104), in tab order.
        private const short LEVEL_UP_CMD = 30101;

        private LSharpBehavior mBehavior;
        private UILabel mLevelLab;
        private UILabel mExpLab;
        private UILabel mLimitLab;
        private GameObject mItemGrid;
        private GameObject mItemPre;
        private string mUid = string.Empty;
        private bool mIsLimit;
        private SystemDelegate.VoidDelegate mCallBack;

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

        public void Init(string uid)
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

            JsonValue config = JsonUtility.ToObjectFromJS(GlobalConfig.GetInstance().GetGameValueByKey("artifactExpTypeInfo"));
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
            if (mIsLimit)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("artifact_level_limit_tip"), true);
                return;
            }
            if (KnapsackManager.GetInstance().GetPack().GetItemNum(type) <= 0)
            {
                WeakTipController.Create(GlobalConfig.GetKnapsackNotEnoughTip(type, true), true);
                return;
            }
            SocketNetCommand cmd = new SocketNetCommand(LEVEL_UP_CMD, OnLevelUpSuccess);
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            cmd.AddField("id", mUid);
            cmd.AddField("itemId", type);
            cmd.AddField("num", 1);
            SocketManager.GetInstance().Send(cmd);
        }

        private void OnLevelUpSuccess(JsonValue json)
        {
            // The spent items come back as currency changes, the grown artifact as "artifact".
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
