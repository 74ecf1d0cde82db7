/*
 * Works out whether one eidolon has an upgrade it could take now (rune advance, star advance, gift
 * or skill level-up, or exp potion use) and broadcasts "eidolon_tip_change" with its id when that
 * outcome changes. CheckTips drives the path. It asks listeners through a callback event whether
 * the talent story is enough, reloads the EidolonInfo from EidolonManager by id, runs each check,
 * then compares a compact state string with the previous one. The checks also fill per-rune and
 * per-gift flag maps that IsRuneItemUp, IsRuneMatGet and IsGiftItemUp read, so those answers
 * reflect the last CheckTips call.
 */
using System.Collections.Generic;

public class EidolonInfoTipHandler
{
    /// <summary>
    /// Passed as the path id in the NavigationDataStoryEnoughEvent query.
    /// </summary>
    public const int PROMOTE_PATH_ID = 10038;
    private EidolonInfo mInfo;

    private bool mIsTip;
    private bool mIsAdvance;
    private bool mIsRuneUp;
    private bool mIsGiftUp;
    private bool mIsExpUp;
    private bool mIsMatCanGet;
    private bool isMatGet;
    private string mTipStateStr;
    private string mRuneStateStr;
    private string mGiftStateStr;
    /// <summary>
    /// This map and the two below are overwritten entry by entry during checks and are not cleared,
    /// so an id that drops out keeps its last flag.
    /// </summary>
    private Dictionary<int, bool> mRuneCanAdvanceMap = new Dictionary<int, bool>();
    private Dictionary<int, bool> mGiftCanAdvanceMap = new Dictionary<int, bool>();
    private Dictionary<int, bool> mRuneMatCanGetMap = new Dictionary<int, bool>();
    private string mBattlePropGiftName;
    private int mCurTalentLv;
    private List<int> mBattlePropGiftList = new List<int>();
    /// <summary>
    /// Stays false until the story-enough callback reports otherwise; it gates the gift check in
    /// CheckTips.
    /// </summary>
    protected bool mIsTalentStoryEnough = false;
    /// <summary>
    /// Set only when DoCanSkillUp finds a skill, so it can still hold an earlier result.
    /// </summary>
    private int mSkillUpId;

    public EidolonInfoTipHandler(EidolonInfo info)
    {
        this.mInfo = info;
    }

    public bool IsTip()
    {
        return mIsTip;
    }

    public bool IsExpUp()
    {
        return mIsExpUp;
    }

    public bool IsRuneUp()
    {
        return mIsRuneUp;
    }

    public bool IsGiftUp()
    {
        return mIsGiftUp;
    }

    public bool IsAdvance()
    {
        return mIsAdvance;
    }

    /// <summary>
    /// An id that was never checked gives false instead of throwing.
    /// </summary>
    public bool IsRuneItemUp(int runeId)
    {
        if (!mRuneCanAdvanceMap.ContainsKey(runeId))
        {
            return false;
        }
        return mRuneCanAdvanceMap[runeId];
    }

    public bool IsRuneMatGet(int runeId)
    {
        if (!mRuneMatCanGetMap.ContainsKey(runeId))
        {
            return false;
        }
        return mRuneMatCanGetMap[runeId];
    }

    public bool IsGiftItemUp(int type)
    {
        if (!mGiftCanAdvanceMap.ContainsKey(type))
        {
            return false;
        }
        return mGiftCanAdvanceMap[type];
    }

    public bool IsExpPotionCanUse()
    {
        return DoCanUseExpPotion();
    }

    public Dictionary<int, bool> GetRuneUpMap()
    {
        return mRuneCanAdvanceMap;
    }

    public void CheckTips()
    {
        if (mInfo == null)
        {
            return;
        }
        // SetIsStoryEnough is passed as the reply callback; whatever it stores is what the gift
        // gate below reads.
        EventNotificationCenter.GetInstance().Broadcast<int, bool, SystemDelegate.BoolDelegate>("NavigationDataStoryEnoughEvent", PROMOTE_PATH_ID, false, SetIsStoryEnough);
        // If the manager no longer has this id, the method returns and every flag keeps its
        // previous value.
        mInfo = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(mInfo.GetEidolonID());

        if (mInfo == null)
        {
            return;
        }
        mIsRuneUp = DoCanRunAdvance();
        mIsAdvance = JudgeCanAdvance();
        mIsExpUp = DoCanUseExpPotion();
        // When the story is not enough, the gift check is skipped, so the gift map and gift state
        // string keep their last values while mIsGiftUp is forced false.
        if (mIsTalentStoryEnough)
        {
            mIsGiftUp = DoCanGiftAdvance();
        }
        else
        {
            mIsGiftUp = false;
        }
        mIsTip = mIsRuneUp ||
                      mIsAdvance ||
                      mIsGiftUp ||
                      mIsExpUp;
        string tempSt = ToStateString();
        // On the first call mTipStateStr is null and Equals returns false, so the event is sent
        // once; after that it fires only when some flag changes.
        if (!tempSt.Equals(this.mTipStateStr))
        {
            EventNotificationCenter.GetInstance().Broadcast <int>("eidolon_tip_change", mInfo.GetEidolonID());
            this.mTipStateStr = tempSt;
        }
    }

    public bool IsEquipTip
    {
        private set;
        get;
    }

    private bool IsCanPutOn(HeroEquipmentInfo equipInfo)
    {
        if (equipInfo.GetLimitLv() > HeroManager.GetInstance().GetLevel())
        {
            return false;
        }
        return true;
    }

    private void SetIsStoryEnough(bool isEnough)
    {
        this.mIsTalentStoryEnough = isEnough;
    }

    /// <summary>
    /// Early returns for a missing next-star config or too low a level leave mIsAdvance as it was;
    /// only the item and max-star checks and success write it, though CheckTips stores the return
    /// value anyway.
    /// </summary>
    public bool JudgeCanAdvance()
    {
        // 是否可升星 材料满足 以及等级满足
        mInfo = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(mInfo.GetEidolonID());
        bool isItemEnough = true;

        List<KnapsackItem> configmaterial;
        {
            EidolonInfo einfo = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(mInfo.GetEidolonID());
            // Looks up the config for the star after the current one; none means there is no next
            // star to reach.
            EidolonAdvanceStarConfig acconfig = EidolonManager.GetInstance().GetEidolonAdvanceStarConfig(HeroAdvanceStarConfig.FormatKey(mInfo.GetEidolonID(), einfo.GetStar() + 1));
            if (acconfig == null)
            {
                return false;
            }
            
            if (einfo.GetLevel() < acconfig.GetLevelLimit())
            {
                return false;
            }
            configmaterial = acconfig.GetCostInfo();
        }
        // 判断升星物品是否足够
        for (int i = 0; i < configmaterial.Count; i++)
        {
            KnapsackItem config = configmaterial[i];
            if (!KnapsackManager.GetInstance().IsItemEnough(config))
            {
                isItemEnough = false;
                break;
            }
        }
        if (!isItemEnough)
        {
            mIsAdvance = false;
            return false;
        }
        if (mInfo.GetStar() >= GlobalConfig.GetInstance().GetEidolonMaxStar())
        {
            mIsAdvance = false;
            return false;
        }
        // 否则可升星
        mIsAdvance = true;
        return mIsAdvance;
    }

    /// <summary>
    /// Reads one level from the max-star props of the eidolon the manager holds for eidolonId_;
    /// types other than the five listed give 0.
    /// </summary>
    private int NS_GetPropLv(BattlePropType type_, int eidolonId_)
    {
        EidolonInfo eidolonNow;
        eidolonNow = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(eidolonId_);
        EidolonMaxStarProp starpropItem;
        starpropItem = eidolonNow.GetEidolonMaxStarProp();

        int ResultLv = 0;

        switch (type_)
        {
            case BattlePropType.AttackLevel:
                ResultLv = starpropItem.mAttackLevel;
                break;
            case BattlePropType.HpLevel:
                ResultLv = starpropItem.mHpLevel;
                break;
            case BattlePropType.ArmorLevel:
                ResultLv = starpropItem.mArmorLevel;
                break;
            case BattlePropType.MagicAttackLevel:
                ResultLv = starpropItem.mMagicAttackLevel;
                break;
            case BattlePropType.MagicArmorLevel:
                ResultLv = starpropItem.mMagicArmorLevel;
                break;
            default:
                break;
        }
        return ResultLv;
    }

    /// <summary>
    /// A rune can advance when both its items and its level allow it. A rune whose own level is
    /// above the eidolon's rune level still gets its map flag but does not count toward the overall
    /// result. The state string appends "id:flag" per rune with no separator, e.g. runes 1 (yes)
    /// and 2 (no) give "1:12:0".
    /// </summary>
    private bool DoCanRunAdvance()
    {
        bool canuplv = false;
        bool isLvUp;
        mRuneStateStr = string.Empty;
        isMatGet = false;
        foreach (EidolonRuneInfo info in mInfo.GetRuneInfo().Values)
        {
            mRuneCanAdvanceMap[info.GetId()] = info.ISItemCanUpRune() && info.RuneLvEnoughCanUp();
            isLvUp = info.GetRuneLv() > this.mInfo.GetRuneLv();
            canuplv |= mRuneCanAdvanceMap[info.GetId()] && !isLvUp;
            mRuneStateStr += info.GetId() + ":" + (mRuneCanAdvanceMap[info.GetId()] ? 1 : 0);

            // Queries the step config keyed by rune id plus one, e.g. rune 7 checks key 8; a
            // missing config marks its materials as not obtainable.
            GetRuneMatCanGet(info.GetId() + 1);
            // isMatGet is set again on each check: true while any rune's materials can be had.
            isMatGet |= mIsMatCanGet;
            mRuneMatCanGetMap[info.GetId()] = mIsMatCanGet;
        }
        return canuplv;
    }

    public bool GetMatCanGo()
    {
        return isMatGet;
    }

    public int GetEidolonID()
    {
        return mInfo.GetEidolonID();
    }

    /// <summary>
    /// Apart from the missing-config case, mIsMatCanGet changes only when a listener calls
    /// SetMatCanGet; otherwise it keeps the previous rune's value.
    /// </summary>
    private void GetRuneMatCanGet(int nextId)
    {
        EidolonRuneStepConfig nConfig = EidolonManager.GetInstance().GetEidolonRuneStepMapByKey(nextId);
        if (nConfig == null)
        {
            mIsMatCanGet = false;
            return;
        }
        EventNotificationCenter.GetInstance().Broadcast<List<KnapsackItem>, SystemDelegate.BoolDelegate>("Manager_Tip_Event", nConfig.GetRunCostInfo(), SetMatCanGet);
    }

    private void SetMatCanGet(bool canGet)
    {
        mIsMatCanGet = canGet;
    }

    private bool DoCanGiftAdvance()
    {
        bool giftup = false;
        mGiftStateStr = string.Empty;
        foreach (EidolonGiftInfo info in mInfo.GetGiftInfo().Values)
        {
            info.SetCurState();
            mGiftCanAdvanceMap[info.GetGiftType()] = info.IsCanGiftUp();
            giftup |= mGiftCanAdvanceMap[info.GetGiftType()];
            // Adds one digit per gift in dictionary order, e.g. three gifts give "101".
            mGiftStateStr += (mGiftCanAdvanceMap[info.GetGiftType()] ? 1 : 0);

        }
        // The skill scan runs only when no gift can go up, so mSkillUpId is not refreshed in that
        // case.
        return giftup || DoCanSkillUp();
    }

    /// <summary>
    /// Returns on the first skill in dictionary order that meets every test: it is unlocked by
    /// star, allows level-ups, is below its absolute max, has every cost item, and is below the cap
    /// for the current eidolon level. mSkillUpId records that skill.
    /// </summary>
    private bool DoCanSkillUp()
    {
        Dictionary<int, BattleSkill> skillMap = mInfo.GetSkills(); //skill 全部的map
        bool enoughSkillLV;
        bool enoughItem;
        foreach (BattleSkill skill in skillMap.Values)
        {
            SkillConfig levelconfig = SkillManager.GetInstance().GetSkillMapByID(skill.GetSkillID());
            int openstar = levelconfig.GetUnlockStar();
            enoughSkillLV = mInfo.GetStar() >= openstar;

            if (SkillManager.GetInstance().GetSkillMapByID(skill.GetSkillID()).GetHaveLvUp()
                && enoughSkillLV)
            {
                SkillLevelConfig nextSkillMapByLevel = SkillManager.GetInstance()
                                                            .GetNextLevel(skill.GetSkillID(), skill.GetLevel());
                if (!CheckLvMax(skill))
                {
                    List<KnapsackItem> configmaterial = nextSkillMapByLevel.GetCostReward();
                    // Every cost item must be affordable.
                    enoughItem = true;
                    for (int i = 0; i < configmaterial.Count; i++)
                    {
                        enoughItem &= KnapsackManager.GetInstance().IsItemEnough(configmaterial[i]);
                    }
                    if (enoughItem && CheckSkillNowLvMax(skill))
                    {
                        mSkillUpId = skill.GetSkillID();
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The first skill that can level up now, or 0.
    /// </summary>
    public int GetSkillUpId()
    {
        // Reruns the whole scan on each call, so the answer follows current items and levels.
        return DoCanSkillUp() ? mSkillUpId : 0;
    }

    public bool CheckLvMax(BattleSkill skill)
    {
        int lvmax = SkillManager.GetInstance().GetSkillLvMax(skill.GetSkillID());
        if (skill.GetLevel() >= lvmax)
        {
            return true;
        }
        return false;
    }

    private bool CheckSkillNowLvMax(BattleSkill skill)
    {
        mInfo = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(mInfo.GetEidolonID());
        // True when the cap for the eidolon's current level is above the skill level, e.g. cap 5
        // and level 4 gives true, but cap 4 and level 4 gives false.
        int skillCanUpLevelNow = SkillManager.GetInstance().GetSkillLvMax_byNow(skill.GetSkillID(), mInfo.GetLevel());
        return skillCanUpLevelNow > skill.GetLevel();
    }

    private bool DoCanUseExpPotion()
    {
        // Three gates in order: below the eidolon max level, below the hero level, then enough
        // potion exp. E.g. hero and eidolon both at level 30 give false.
        if (mInfo.GetLevel() >= GlobalConfig.GetInstance().GetEidolonMaxLevel())
        {
            return false;
        }
        if (mInfo.GetLevel() >= HeroManager.GetInstance().GetLevel())
        {
            return false;
        }
        return IsExpPotionEnoughUpgrade();
    }

    private bool IsExpPotionEnoughUpgrade()
    {
        //下一级 需要的exp 减去 当前等级 需要的exp
        JsonValue value = JsonUtility.ToObjectFromJS(GlobalConfig.GetInstance().GetGameValueByKey("eidolonExpTypeInfo"));
        int allExp = 0;
        int type = 0;
        for (int i = 0; i < value.GetLength(); i++)
        {
            type = value.Get(i).Get("type").GetInt();
            // Only types 3011 through 3019 inclusive count; each adds its exp times the owned
            // count, e.g. exp 100 with 3 held adds 300.
            if (type < 3011 || type > 3019)
            {
                continue;
            }
            allExp += value.Get(i).Get("exp").GetInt() * KnapsackManager.GetInstance().GetItemNum(value.Get(i).Get("type").GetInt());
        }
        int nextExp = EidolonManager.GetInstance().GetNeedEidolonExp(mInfo.GetEidolonID(), false);
        int curExp = EidolonManager.GetInstance().GetNeedEidolonExp(mInfo.GetEidolonID(), true);
        int exp = nextExp - curExp;
        // Compares against the gap nextExp minus curExp, e.g. 500 - 200 = 300, so a potion total
        // of exactly 300 is enough.
        if (allExp >= exp)
        {
            return true;
        }
        return false;
    }

    private string ToStateString()
    {
        // Example: rune part "1:12:0", gift part "10", advance false, rune up true, gift up true
        // and exp false give "1:12:0100110".
        return
            mRuneStateStr +
            mGiftStateStr +
            (mIsAdvance ? 1 : 0) +
            (mIsRuneUp ? 1 : 0) +
            (mIsGiftUp ? 1 : 0) +
            (mIsExpUp ? 1 : 0);
    }
}
