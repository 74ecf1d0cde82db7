/*
 * Fills the item header of a shared detail panel with the name, name colour, counts, a step or
 * level badge, stars and an icon for an item id. Refresh takes one of three paths: an equipment id
 * (decided by the id range in GuildCommonFunc.GetItemTypeFromId), a medal whose instance id is
 * known to the medal manager, or any other item. Each Refresh destroys the previous icon and
 * creates a new one at 120×120. RefreshItemIconSize and SetIconAndColor work on that icon, so
 * Refresh (run by the constructor) must come first.
 */
using UnityEngine;

namespace Base
{
    public class GuildStandItemHeadInfoController
    {
        private LSharpBehavior mBehavior;

        private UILabel mItemName;
        private UILabel mNeedLvOrOwnNums;
        private UILabel mSellNum;
        private UILabel mSellName;
        private GameObject mItemIconParent;
        // item星级
        private UILabel mStar;
        // item精炼等级
        private UILabel mStep;
        //勋章的星级
        private UILabel mMedalStarLab;

        KnapsackIconView mItemIcon;


        public GuildStandItemHeadInfoController(LSharpBehavior behavior, int itemId, string equipId = null)
        {
            mBehavior = behavior;
            mItemName = mBehavior.GetLabel("guild_standitemname_label");
            mNeedLvOrOwnNums = mBehavior.GetLabel("guild_standitemlvlimitorownnum_label");
            mSellNum = mBehavior.GetLabel("itemsell_num_label");
            mSellName = mBehavior.GetLabel("itemsell_name_label");
            mItemIconParent = mBehavior.GetCtrl("guild_standitemiconparent_go");
            mStar = mBehavior.GetLabel("guild_standitemstar_label");
            mStep = mBehavior.GetLabel("guild_standitemstep_label");
            mMedalStarLab = mBehavior.GetLabel("HeroInfo_PutedMedalStart_Obj");
            // The step badge starts hidden; only the equipment and medal paths of Refresh show it.
            mStep.gameObject.SetActive(false);

            Init(itemId, equipId);
        }

        void Init(int itemId, string equipId = null)
        {
            Refresh(itemId, equipId);
        }

        public void RefreshNameColor(int itemId)
        {
            WarehouseManager.GetInstance().RefreshItemNameLabColor(mItemName, itemId);
        }
        /// <summary>
        /// Refresh overwrites this label, so a count set here must be written after Refresh.
        /// </summary>
        public void SetItemNum(int num)
        {
            mSellNum.text = num.ToString();
        }
    
        public void Refresh(int itemId, string equipId = null)
        {
            if (mSellName != null)
            {
                // The label text is passed through string.Format with no arguments, so the
                // looked-up text must not contain format braces.
                mSellName.text = string.Format(LanguageManager.GetInstance().GetText("itemsell_name_label"));
            }
            
            mItemName.text = KnapsackManager.GetInstance().GetItemName(itemId);
            RefreshNameColor(itemId);
            //装备
            if (GuildCommonFunc.GetItemTypeFromId(itemId) == ItemIdType.Equipment)
            {
                if (null != mStar)
                {
                    mStar.gameObject.SetActive(true);
                }
                if (null != mSellNum)
                {
                    mSellNum.gameObject.SetActive(true);
                    mSellNum.text = string.Format("{0:N0}", KnapsackManager.GetInstance().GetItemNum(itemId));
                }
                // The step and star text come from the equipment instance only when equipId names
                // one the hero owns; otherwise the step badge is hidden.
                if (equipId != null && HeroManager.GetInstance().GetTotalEquipInfo().ContainsKey(equipId))
                {
                    HeroEquipmentInfo mEquipmentInfo =
                        HeroManager.GetInstance().GetHeroInfoById(equipId.ToString());
                    mStep.gameObject.SetActive(true);
                    WarehouseManager.GetInstance().RefreshItemNameLabColor(mStep, itemId);
                    mStep.text = "+" + mEquipmentInfo.GetStep();
                    // mStar is optional in some layouts.
                    if (null != mStar)
                    {
                        // The star string uses only the full-star form, e.g. 3 stars gives
                        // "xx|xx|xx|".
                        mStar.text = GuildCommonFunc.GetStarString(mEquipmentInfo.GetStar());
                    }
                }
                else
                {
                    mStep.gameObject.SetActive(false);
                }
            }
            else if (equipId != null && MedalManager.GetInstance().GetAllMedalIndos().ContainsKey(equipId))
            {
                MedalInfo mEquipmentInfo = MedalManager.GetInstance().GetMedalInfoById(equipId);
                if (null != mSellNum)
                {
                    mSellNum.gameObject.SetActive(true);
                    // The owned count comes from the medal manager, looked up by the item id.
                    mSellNum.text = string.Format("{0:N0}", MedalManager.GetInstance().GetMedalNumById(itemId));
                }
                mStep.gameObject.SetActive(true);
                WarehouseManager.GetInstance().RefreshItemNameLabColor(mStep, itemId);
                mStep.text = "+" + mEquipmentInfo.GetLevel();
                if (mMedalStarLab)
                {
                    // The medal star label is shown only for a non-zero star count.
                    if (mEquipmentInfo.GetStar() != 0)
                    {
                        mMedalStarLab.gameObject.SetActive(true);
                        mMedalStarLab.text = mEquipmentInfo.GetStar().ToString();
                    }
                    else
                    {
                        mMedalStarLab.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // Plain items hide every badge and show only the owned count.
                mStep.gameObject.SetActive(false);
                if (null != mStar)
                {
                    mStar.gameObject.SetActive(false);
                }
                if (mMedalStarLab)
                {
                    mMedalStarLab.gameObject.SetActive(false);
                }
                if (null != mSellNum)
                {
                    mSellNum.gameObject.SetActive(true);
                    mSellNum.text = string.Format("{0:N0}", KnapsackManager.GetInstance().GetItemNum(itemId));
                }
            }

            // The implicit bool of a Unity object is false when the label is missing or destroyed.
            if (mNeedLvOrOwnNums)
            {
                mNeedLvOrOwnNums.text =
                    LanguageManager.GetInstance().GetText("signIn_item_tip_num_label1");
            }


            // The previous icon's object is destroyed before a new one is created, so repeated
            // Refresh calls leave only one icon under the parent.
            if (mItemIcon != null)
            {
                Object.Destroy(mItemIcon.gameObject);
            }

            mItemIcon = KnapsackManager.GetInstance().CreateIconBgView(itemId, mItemIconParent);

            // Pixel-perfect sizing is turned off so the fixed size set next is kept.
            mItemIcon.isMakePixelPerfect_ = false;
            mItemIcon.RefreshSize(120, 120);
        }


        public void RefreshItemIconSize(int x, int y)
        {
            mItemIcon.RefreshSize(x, y);
        }

        public void SetIconAndColor(int itemId, string equipId = null)
        {
            // Enlarges the icon to 150×150 whether or not the id is equipment.
            mItemIcon.RefreshSize(150, 150);

            // For equipment the need-level label is replaced with the level limit in white; e.g.
            // limit 30 appends ": [c][ffffff]30[-][/c]" after the language text.
            if (HeroManager.GetInstance().GetEquipmentByType(itemId) != null)
            {
                mNeedLvOrOwnNums.text =
                    GuildCommonFunc.GetLanguageString("hero_equipment_tip_limitLv") + ": [c][ffffff]" +
                    HeroManager.GetInstance().GetEquipmentByType(itemId).GetLevelLimit().ToString()+ "[-][/c]";

                    // The step badge is set in white here only when equipId names equipment the
                    // hero owns; otherwise the badge is left as Refresh set it.
                    if (equipId != null &&
                        HeroManager.GetInstance().GetTotalEquipInfo().ContainsKey(equipId))
                    {
                        HeroEquipmentInfo mEquipmentInfo =
                            HeroManager.GetInstance().GetHeroInfoById(equipId.ToString());
                        mStep.gameObject.SetActive(true);
                        mStep.text = GuildCommonFunc.GetColorString("+" + mEquipmentInfo.GetStep(), "ffffff");
                    }
                
            }
        }
    }
}
