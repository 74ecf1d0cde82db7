/*
 * Drives one slot of a lineup panel, showing either an eidolon or, when none is found, an empty
 * slot. Create clones a prefab, subscribes the item's SetTip to two notification events and calls
 * Init, and OnDestroy removes both listeners. Init sets the tip icon, click handler and up marker,
 * then starts InitItem, which waits two frames before filling the stars and the icon view. A click
 * either passes the eidolon ID to the panel's RefreshId or opens the handbook with ID 0.
 */
using System.Collections;
using UnityEngine;

namespace Base
{
    public class LineupEidolonItemController : MonoBehaviour
    {
        private EidolonInfo info_;
        private HeroInfo infoHero_;
        public LineupPanelController lineupC_;
        public GameObject eidolonIconParent_;
        public GameObject tipIcon;
        public UILabel eidolonLevel_;
        public UILabel starItem_;
        public GameObject mUpObj;
        public GameObject iconBg;
        public GameObject selected;
        /// <summary>
        /// The ID and rune level the icon view last drew. Both start at 0, the same values the
        /// empty-slot branch of InitItem writes.
        /// </summary>
        int iconId;
        int runeLv;
        public static LineupEidolonItemController Create(GameObject parent, GameObject preItem, int id, LineupPanelController lineupC)
        {
            GameObject go = global::NGUITools.AddChild(parent, preItem);
            go.SetActive(true);
            LineupEidolonItemController c = go.GetComponent<LineupEidolonItemController>();
            // A null lookup result is passed on to Init, which turns the item into an empty slot.
            EidolonInfo info = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(id);
            // Both listeners are bound to this instance's SetTip, and OnDestroy removes them using
            // the same event names and method.
            EventNotificationCenter.GetInstance().AddListener<int, bool>("eidolon_is_can_promote", c.SetTip);
            EventNotificationCenter.GetInstance().AddListener<int, bool>("equip_tip", c.SetTip);
            if (info != null)
            {
                c.Init(info, lineupC);
            }
            else
            {
                c.Init(null, lineupC);
            }

            return c;
        }

        public void Init(EidolonInfo info, LineupPanelController lineupC)
        {
            info_ = info;
            lineupC_ = lineupC;
            tipIcon.SetActive(false);
            UIEventListener.Get(this.gameObject).onClick = OnThisItem;
            mUpObj.SetActive(false);
            if (info != null)
            {
                SetTip(info_.GetEidolonID(), true);
                // The up marker is shown only when the embattle info's check for this eidolon's ID
                // returns true.
                mUpObj.SetActive(EmbattleManager.GetInstance().GetEmbattleInfo().GetAttackTeamsByAttackId(info.GetEidolonID()));
            }
            else
            {
                // An empty slot clears its toggle and hides the selection marker.
                gameObject.GetComponent<UIToggle>().value = false;
                if (selected)
                    selected.SetActive(false);
                SetTip(0, true);
            }
            StartCoroutine(InitItem());
        }

        public void OnDestroy()
        {
            EventNotificationCenter.GetInstance().RemoveListener<int, bool>("eidolon_is_can_promote", SetTip);
            EventNotificationCenter.GetInstance().RemoveListener<int, bool>("equip_tip", SetTip);
        }

        void SetTip(int arg1, bool arg2)
        {
            if (info_ != null)
            {
                // Events carry an eidolon ID, and a filled slot reacts only to its own ID. It
                // shows the tip if the eidolon can be promoted or has an equip tip.
                if (arg1 == info_.GetEidolonID())
                    tipIcon.SetActive(EidolonTipManager.GetInstance().GetIsCanPromoteById(info_.GetEidolonID()) 
                        || EidolonTipManager.GetInstance().GetEquipTipById(info_.GetEidolonID()));
            }
            else
            {
                // An empty slot ignores the ID and shows the tip whenever HasFreeEidolon is true.
                tipIcon.SetActive(EmbattleManager.GetInstance().HasFreeEidolon);
                if (iconBg)
                    iconBg.SetActive(false);
            }
        }

        void OnThisItem(GameObject go)
        {
            if (info_ != null)
            {
                lineupC_.RefreshId(info_.GetEidolonID());
            }
            else
            {
                // isResume is cleared before the handbook is opened with ID 0.
                lineupC_.isResume = false;
                EidolonHandBookController.Create(0);
            }
        }

        IEnumerator InitItem()
        {
            // Each yield of 0 resumes on the next frame, so the body runs two frames after Init.
            yield return 0;
            yield return 0;
            if (info_ != null)
            {
                starItem_.text = string.Empty;
                EidolonConfig eidolonConfig = EidolonManager.GetInstance().GetEidolonConfig(info_.GetEidolonID());
                starItem_.text = BJUtility.CreateQualityStarMini(info_.GetStar());
                if (iconBg)
                {
                    iconBg.SetActive(true);
                }
                KnapsackIconView knapsackIconView = eidolonIconParent_.GetComponent<KnapsackIconView>();
                Transform lv = knapsackIconView.icon_.transform.Find("eidolon_list_item_quality_sprite");
                if (lv)
                {
                    lv.gameObject.SetActive(true);
                }
                // Redraws only on a change. For example, eidolon 5 at rune level 2 shown again
                // skips Refresh, but rune level 3 triggers it.
                if (iconId != info_.GetEidolonID() || runeLv != info_.GetRuneLv())
                {
                    iconId = info_.GetEidolonID();
                    runeLv = info_.GetRuneLv();
                    knapsackIconView.Refresh(info_.GetEidolonID(), runeLv, false);
                }
                NatureType naturnType = (NatureType)eidolonConfig.GetNature();
            }
            else
            {
                eidolonLevel_.gameObject.SetActive(false);
                KnapsackIconView knapsackIconView = eidolonIconParent_.GetComponent<KnapsackIconView>();
                // Resetting the cache to 0 makes a later Init with an eidolon redraw the icon.
                iconId = 0;
                runeLv = 0;
                knapsackIconView.Refresh(0, 0, true);
                starItem_.text = string.Empty;
            }
        }

        public int GetEidolonId()
        {
            // An empty slot reports 0, the same ID that empty slots pass to SetTip and to the
            // handbook.
            if (info_ != null)
            {
                return info_.GetEidolonID();
            }
            return 0;
        }
    }
}
