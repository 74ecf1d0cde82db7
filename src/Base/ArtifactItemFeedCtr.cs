using UnityEngine;

namespace Base
{
    /// <summary>
    /// What the artifact tabs that feed items share (the level and the rank tab): the grid of the items
    /// of a GlobalConfig list, and a click that feeds one of the clicked item to the artifact unless
    /// the tab refuses it.
    /// </summary>
    public abstract class ArtifactItemFeedCtr
    {
        protected LSharpBehavior mBehavior;
        protected GameObject mItemGrid;
        protected GameObject mItemPre;
        protected string mUid = string.Empty;
        protected SystemDelegate.VoidDelegate mCallBack;

        public abstract void Init(string uid);

        // The command that feeds an item, and the tip that refuses feeding now (null when allowed).
        protected abstract short FeedCommand();
        protected abstract string RefusalTip();

        protected void ShowItems(string configKey)
        {
            JsonValue config = JsonUtility.ToObjectFromJS(GlobalConfig.GetInstance().GetGameValueByKey(configKey));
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
            string refusal = RefusalTip();
            if (refusal != null)
            {
                WeakTipController.Create(refusal, true);
                return;
            }
            if (KnapsackManager.GetInstance().GetPack().GetItemNum(type) <= 0)
            {
                WeakTipController.Create(GlobalConfig.GetKnapsackNotEnoughTip(type, true), true);
                return;
            }
            SocketNetCommand cmd = new SocketNetCommand(FeedCommand(), OnFeedSuccess);
            cmd.AddField("gpId", PlayerInfo.GetInstance().GetGpId());
            cmd.AddField("id", mUid);
            cmd.AddField("itemId", type);
            cmd.AddField("num", 1);
            SocketManager.GetInstance().Send(cmd);
        }

        private void OnFeedSuccess(JsonValue json)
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
