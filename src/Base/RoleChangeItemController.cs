/*
 * Controls one role icon in the creation grid. The constructor finds the normal and gray icon
 * children and the toggle components, and routes clicks to OnChecked. Init sets both sprites from
 * the role id and attaches a selection effect under the normal icon. A click passes the stored id
 * to the delegate set by SetRefreshDel. Refresh can instead build an icon-background view, and
 * PlayChecked slides the normal icon sideways.
 */
using UnityEngine;
using Holoville.HOTween.Plugins;
using Holoville.HOTween;
using Base;

namespace Base
{
    public class RoleChangeItemController
    {
        /// <summary>
        /// {0} is replaced by the id; for example, id 2 gives "create_icon_2", "create_icon_gray_2"
        /// and "SelectIcon_effect_2".
        /// </summary>
        private const string HERO_ICON_NORMAL_FORMAT = "create_icon_{0}";
        private const string HERO_ICON_GRAY_FORMAT = "create_icon_gray_{0}";
        private const string CHARACTOR_EFFECT = "SelectIcon_effect_{0}";
        public GameObject normalIconTrans;
        public GameObject grayIconTrans;
        private int mId;
        private KnapsackIconView mIconView;
        private Vector3 mIconScale;
        private SystemDelegate.IntDelegate mRefreshRoleDel;
        public UIToggle mToggle;
        public UIToggledObjects mToggles;
        private LSharpBehavior mBehavior;
        public RoleChangeItemController(LSharpBehavior behaviour)
        {
            mBehavior = behaviour;
            normalIconTrans = mBehavior.GetCtrl("SelectIcon");
            grayIconTrans = mBehavior.GetCtrl("GrayIcon");
            mToggle = mBehavior.GetComponent<UIToggle>();
            mToggles = mBehavior.gameObject.GetComponent<UIToggledObjects>();
            UIEventListener.Get(mBehavior.gameObject).onClick = OnChecked;
        }

        public static RoleChangeItemController Create(GameObject preItem, GameObject parent, int iconId)
        {
            GameObject ctrlObj = NGUITools.AddChild(parent, preItem);
            ctrlObj.SetActive(true);
            RoleChangeItemController item = BaseBehavior.GetControllerObj<RoleChangeItemController>(ctrlObj);
            item.Init(iconId);
            return item;
        }
        public void Init(int iconId)
        {
            // Only Refresh uses this scale, so Refresh called before Init would apply a zero
            // scale.
            mIconScale = new Vector3(1.2f, 1.25f);
            SetRoleIcon(iconId);
            RefreshEffect(iconId);
        }

        /// <summary>
        /// When the effect asset cannot be created, no effect is attached.
        /// </summary>
        private void RefreshEffect(int id)
        {
            string heroEffectPath = string.Format(CHARACTOR_EFFECT, id);
            GameObject effect = AssetBundleLoad.Instance.CreateGameObject(heroEffectPath);
            if (effect != null)
            {
                effect.SetParent(normalIconTrans);
            }
        }

        private void SetRoleIcon(int iconId)
        {
            mId = iconId;
            NGUIUtility.SetSprite(string.Format(HERO_ICON_NORMAL_FORMAT, iconId), normalIconTrans.transform);
            NGUIUtility.SetSprite(string.Format(HERO_ICON_GRAY_FORMAT, iconId), grayIconTrans.transform);
        }

        /// <summary>
        /// Creates the icon view on the first call and refreshes it on later calls; both paths set
        /// the size to 120x120 and the depth to 2.
        /// </summary>
        public void Refresh(int iconId)
        {
            mId = iconId;
            if (mIconView == null)
            {
                mIconView = KnapsackManager.GetInstance().CreateIconBgView(iconId, mBehavior.gameObject, false, false);
            }
            else
            {
                mIconView.Refresh(iconId, false);
            }
            mIconView.RefreshSize(120, 120);
            mIconView.SetDepth(2);
            mIconView.transform.localScale = mIconScale;
        }

        public UIToggle GetToggle()
        {
            return mToggle;
        }

        public UIToggledObjects GetToggles()
        {
            return mToggles;
        }

        public void SetRefreshDel(SystemDelegate.IntDelegate del)
        {
            mRefreshRoleDel = del;
        }

        /// <summary>
        /// Does nothing until SetRefreshDel has been called, and passes the id stored by the last
        /// SetRoleIcon or Refresh.
        /// </summary>
        public void OnChecked(GameObject go)
        {
            if (mRefreshRoleDel != null)
            {
                mRefreshRoleDel(mId);
            }
        }
        /// <summary>
        /// Snaps the icon's x to -48 and then tweens it 30 units right, to -18, over 0.5 seconds.
        /// </summary>
        public void PlayChecked()
        {
            Vector3 pos = normalIconTrans.transform.localPosition;
            pos.x = -48;
            normalIconTrans.transform.localPosition = pos;

            Vector3 targetPos = pos;
            targetPos.x += 30;
            HOTween.To(normalIconTrans.transform, 0.5f, "localPosition", targetPos);
        }



        public int id
        {
            get
            {
                return mId;
            }
        }
    }
}
