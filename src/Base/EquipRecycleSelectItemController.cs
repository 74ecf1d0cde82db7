using UnityEngine;

namespace Base
{
    /// <summary>
    /// One artifact in the dismantle/sell picker: its icon, name and a mark when it is picked.
    /// A click on the entry or its icon goes to the handler given in Init, with the entry's object.
    /// </summary>
    public class EquipRecycleSelectItemController
    {
        public bool isSelect;
        public ArtifactInfo mArtifactInfo;

        private LSharpBehavior mBehavior;
        private ArtifactItem mIcon;
        private UILabel mNameLab;
        private GameObject mSelectObj;
        private UIEventListener.VoidDelegate mOnClick;

        public EquipRecycleSelectItemController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mIcon = BaseBehavior.GetControllerObj<ArtifactItem>(mBehavior.GetCtrl("BattleWeaponItem"));
            mNameLab = mBehavior.GetLabel("name_lab");
            mSelectObj = mBehavior.GetCtrl("select_obj");
            mIcon.SetCallBacck(OnClick);
            UIEventListener.Get(mBehavior.gameObject).onClick = OnClick;
        }

        public void Init(ArtifactInfo info, bool selected, UIEventListener.VoidDelegate onClick)
        {
            mArtifactInfo = info;
            mOnClick = onClick;
            mIcon.InitRebirth(info);
            mNameLab.text = info.GetName();
            SetSelect(selected);
        }

        public void SetSelect(bool val)
        {
            isSelect = val;
            mSelectObj.SetActive(val);
        }

        private void OnClick(GameObject go)
        {
            if (mOnClick != null)
            {
                mOnClick(mBehavior.gameObject);
            }
        }
    }
}
