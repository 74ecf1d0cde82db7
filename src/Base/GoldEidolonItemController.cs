using UnityEngine;

namespace Base
{
    /// <summary>
    /// One dispatch slot of a building: the eidolon dispatched there ("eidolonId", 0 for none), or
    /// the VIP level that opens a locked slot, and for the shrine the state of its experience.
    /// </summary>
    public class GoldEidolonItemController
    {
        private LSharpBehavior mBehavior;
        private UILabel mStateLab;

        public GoldEidolonItemController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        /// <summary>
        /// preStr prefixes the control names, as in the panel.
        /// </summary>
        public void Init(JsonValue slotJson, int openVipLevel, string preStr, DispatchBasePanelController parent, bool isCanDis, int canDisNum)
        {
            mStateLab = mBehavior.GetLabel(preStr + "state_lab");
            GameObject lockObj = mBehavior.GetCtrl(preStr + "lock_obj");
            GameObject iconObj = mBehavior.GetCtrl(preStr + "icon_obj");
            lockObj.SetActive(!isCanDis);
            mBehavior.GetLabel(preStr + "vip_lab").text = string.Format(LanguageManager.GetInstance().GetText("dispatch_vip_open"), openVipLevel);
            int eidolonId = JsonUtility.GetInt(slotJson, "eidolonId", 0);
            iconObj.SetActive(isCanDis && eidolonId > 0);
            if (eidolonId > 0)
            {
                iconObj.GetComponent<KnapsackIconView>().Refresh(eidolonId, false);
            }
        }

        public void ExpMax()
        {
            mStateLab.text = LanguageManager.GetInstance().GetText("shrine_exp_max");
        }

        public void NoExp()
        {
            mStateLab.text = LanguageManager.GetInstance().GetText("shrine_no_exp");
        }

        /// <summary>
        /// lastTime: the seconds until the experience is full.
        /// </summary>
        public void ExpNotMax(int lastTime)
        {
            mStateLab.text = string.Format(LanguageManager.GetInstance().GetText("shrine_exp_not_max"), lastTime);
        }
    }
}
