using UnityEngine;

namespace Base
{
    /// <summary>
    /// The icon of an artifact (its level and stars) or of an empty artifact slot. A click goes to
    /// the callback set, or in the promote panel's list selects the artifact there; an eidolon's
    /// assist icon opens the assist detail of that eidolon, any other the promote panel.
    /// </summary>
    public class ArtifactItem
    {
        public bool isAssistIcon;
        public int curEidolonId;

        private LSharpBehavior mBehavior;
        private UISprite mIcon;
        private UILabel mLevelLab;
        private UILabel mStarLab;
        private GameObject mEmptyObj;
        private GameObject mSelectObj;
        private ArtifactInfo mInfo;
        private ArtifactPromoteCtr mPromoteCtr;
        private UIEventListener.VoidDelegate mCallBack;

        public ArtifactItem(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mIcon = mBehavior.GetSprite("icon");
            mLevelLab = mBehavior.GetLabel("level_lab");
            mStarLab = mBehavior.GetLabel("star_lab");
            mEmptyObj = mBehavior.GetCtrl("empty_obj");
            mSelectObj = mBehavior.GetCtrl("select_obj");
            UIEventListener.Get(mBehavior.gameObject).onClick = OnClick;
        }

        public void InitArtifact(ArtifactInfo info)
        {
            Show(info);
        }

        /// <summary>
        /// A slot of the rebirth or lineup panel; null shows it empty.
        /// </summary>
        public void InitRebirth(ArtifactInfo info)
        {
            Show(info);
        }

        /// <summary>
        /// An entry of the promote panel's list; null is a padding slot.
        /// </summary>
        public void InitE(ArtifactInfo info, ArtifactPromoteCtr promoteCtr)
        {
            mPromoteCtr = promoteCtr;
            Show(info);
        }

        public void SetCallBacck(UIEventListener.VoidDelegate callBack)
        {
            mCallBack = callBack;
        }

        public void SetSelected(bool val)
        {
            if (mSelectObj != null)
            {
                mSelectObj.SetActive(val);
            }
        }

        private void Show(ArtifactInfo info)
        {
            mInfo = info;
            bool has = info != null;
            mIcon.gameObject.SetActive(has);
            mLevelLab.gameObject.SetActive(has);
            mStarLab.gameObject.SetActive(has);
            if (mEmptyObj != null)
            {
                mEmptyObj.SetActive(!has);
            }
            if (has)
            {
                mIcon.spriteName = info.id.ToString();
                mLevelLab.text = "Lv." + info.level;
                mStarLab.text = BJUtility.CreateStar(info.star);
            }
        }

        private void OnClick(GameObject go)
        {
            if (mCallBack != null)
            {
                mCallBack(go);
            }
            else if (mPromoteCtr != null)
            {
                if (mInfo != null)
                {
                    mPromoteCtr.OnClockItem(mInfo.uid);
                }
            }
            else if (mInfo != null && isAssistIcon)
            {
                ArtifactSmallPanelCtr.CreateAssistPanel(curEidolonId, mInfo.uid);
            }
            else if (mInfo != null)
            {
                ArtifactPromoteCtr.Create(mInfo.uid);
            }
        }
    }
}
