/// <summary>
/// Tracks one talent gift of an eidolon and classifies it into a GiftState. The state depends on
/// its talent level, the eidolon level, the star requirement and whether the player holds enough of
/// item 1001 for the next cost. Init stores every input and then calls SetCurState, which needs all
/// fields already set. Costs and strengthen totals are looked up per gift type and level through
/// EidolonManager, with levels clamped to the global max eidolon level.
/// </summary>
public class EidolonGiftInfo
{
	private int mGiftType;

	private string mGiftName;

	private int mCurTalentLv;

	private int mOpenLv;

	private int mIntervalLv;

	private int mEidolonLevel;
	
	private EidolonGiftPropConfig mPropConfig;
	
	private int needCostCoinNum = 0;

	private GiftState mCurState;

	private int mNeedStarLv;

	public EidolonGiftInfo ()
	{
	}

	public void Init(int needStarLv, int giftType, string giftName, int curTalentLv,
		             int openLv, int eidolonLevel, int intervalLv)
	{
		this.mNeedStarLv = needStarLv;
		this.mGiftType = giftType;
		this.mGiftName = giftName;
		this.mCurTalentLv = curTalentLv;
		this.mOpenLv = openLv;
		this.mIntervalLv = intervalLv;
		this.mEidolonLevel = eidolonLevel;
		SetCurState ();
	}

	public void SetCurState ()
	{
		// For an opened gift, the state depends on how far the talent level trails the eidolon
		// level. With interval 10, talent 40 at eidolon level 45 trails by 5, which is under 10,
		// so the interval state applies. At eidolon level 60 it trails by 20 and 40 < 60, so the
		// talent-met state applies. At max level with talent equal to it, the gift is fully met.
		if (mCurTalentLv > 0) {
			mPropConfig = EidolonManager.GetInstance ().GetEidolonGiftPropMapByKey (mGiftType, mCurTalentLv);			
			if ((mEidolonLevel == GlobalConfig.GetInstance ().GetEidolonMaxLevel ()) && (mCurTalentLv == mEidolonLevel)) {
				mCurState = GiftState.open_allMeet;
			} else if ((mEidolonLevel - mCurTalentLv) < mIntervalLv) {
               if (IsCanEnoughCoin()) {
					mCurState = GiftState.open_intervalLvDissatisfy_CoinMeet;
				} else {
					mCurState = GiftState.open_intervalLvDissatisfy_CoinDissatisfy;
				}
			} else if (mCurTalentLv < mEidolonLevel) {
				if (IsCanEnoughCoin()) {
					mCurState = GiftState.open_talentMeet_CoinMeet;
				} else {
					mCurState = GiftState.open_talentMeet_CoinDissatisfy;
				}
			} else {
				if (IsCanEnoughCoin()) {
					mCurState = GiftState.open_talentDissatisfy_CoinMeet;
				} else {
					mCurState = GiftState.open_talentDissatisfy_CoinDissatisfy;
				}
			}                

		} else {
			// An unopened gift uses the level 1 config. It can open only when mNeedStarLv reaches
			// mOpenLv.
			mPropConfig = EidolonManager.GetInstance ().GetEidolonGiftPropMapByKey (mGiftType, 1);

			if (mNeedStarLv >= mOpenLv) {
				if (IsCanEnoughCoin()) {
					mCurState = GiftState.mayOpen_CoinMeet;
				} else {
					mCurState = GiftState.mayOpen_CoinDissatisfy;
				}
			} else {
				mCurState = GiftState.cannotOpen;
			}
		}
	
	}

	public bool GetWillOpen (int star)
	{
		return star == (mOpenLv-1);
	}

	public int GetNeedCostCoinNum ()
	{
		EidolonGiftPropConfig tempConfig;
		if (mCurTalentLv == 0) {
			tempConfig = EidolonManager.GetInstance ().GetEidolonGiftPropMapByKey (mGiftType, 1);
		} else {
			// The next cost is read at talent level plus interval, clamped to the max level; an
			// unopened gift uses level 1 instead. The result is also cached in needCostCoinNum.
			tempConfig = EidolonManager.GetInstance ().GetEidolonGiftPropMapByKey (mGiftType, GetPromoteIntervalLv());
		}

        if (tempConfig != null && tempConfig.GetCostInfo()[0] != null)
        {
			needCostCoinNum = tempConfig.GetCostInfo () [0].GetOffset ();
		} else {
			needCostCoinNum = 0;
		}		
		return needCostCoinNum;
	}

	public int GetNeedCostCoinNum (int futureLv)
	{
		EidolonGiftPropConfig tempConfig;

		if (futureLv == 0) {
			tempConfig = EidolonManager.GetInstance ().GetEidolonGiftPropMapByKey (mGiftType, 1);
		} else {
			tempConfig = EidolonManager.GetInstance ().GetEidolonGiftPropMapByKey (mGiftType, GetPromoteIntervalLv(futureLv));
		}
		
		if (tempConfig != null && tempConfig.GetCostInfo () [0] != null) {
			needCostCoinNum = tempConfig.GetCostInfo () [0].GetOffset ();
		} else {
			needCostCoinNum = 0;
		}		
		return needCostCoinNum;
	}

	public bool IsCanEnoughCoin ()
	{
	    // Compares the knapsack count of item 1001 against the cost from the no-argument
	    // GetNeedCostCoinNum.
	    return KnapsackManager.GetInstance().GetItem(1001).GetNum() >= GetNeedCostCoinNum() ? true : false;
	}

	public bool IsCanGiftUp ()
	{
		// Only the two states where both the requirement and the coin are met allow an upgrade.
		if ((mCurState == GiftState.mayOpen_CoinMeet) || (mCurState == GiftState.open_talentMeet_CoinMeet)) {
			return true;
		}
		return false;
	}

	public GiftState GetCurGiftState ()
	{
		return this.mCurState;
	}

	public int GetGiftType ()
	{
		return this.mGiftType;
	}

	public string GetGiftName ()
	{
		return this.mGiftName;
	}

	public int GetCurTalentLv ()
	{
		return this.mCurTalentLv;
	}

    public int GetOpenLvQuality()
    {
        // With 5 upgrades per quality and mOpenLv 8, 7 / 5 + 1 gives quality 2, and GetOpenLvStep
        // gives 7 % 5 + 1 = 3. An mOpenLv of 0 or 1 gives quality 1 and step 1.
        int openLv = this.mOpenLv - 1;
        if (openLv < 0) {
            openLv = 0;
        }
        int result = openLv / GlobalConfig.GetInstance().GetEidolonStarUpgrade();
        return result + 1;
    }

    public int GetOpenLvStep()
    {
        int openLv = this.mOpenLv - 1;
        if (openLv < 0) {
            openLv = 0;
        }
        int result = openLv % GlobalConfig.GetInstance().GetEidolonStarUpgrade();
        return result + 1;
    }

    public int GetStarLimit ()
	{
		return this.mOpenLv;
	}

	public int GetIntervalLv ()
	{
		return this.mIntervalLv;
	}

	public int GetPromoteIntervalLv ()
	{
		int tempLv = this.mCurTalentLv + this.mIntervalLv;
		return GetPromoteIntervalLv (tempLv);
	}

	public int GetPromoteIntervalLv (int lv)
	{
		if(lv >= GlobalConfig.GetInstance().GetEidolonMaxLevel()){
			lv =GlobalConfig.GetInstance().GetEidolonMaxLevel();
		}
		return lv;
	}

	public int GetEidolonLevel ()
	{
		return this.mEidolonLevel;
	}

	public int GetCurLvStrengthen ()
	{
		// mPropConfig holds the level 1 config for an unopened gift, so this still sums level 1's
		// strengthen.
		int tempLv = mPropConfig.GetLevel();
		return GetCurLvStrengthen(tempLv);
	}

	public int GetCurLvStrengthen (int lv)
	{
		int sum = 0;
		// Sums strengthen over levels 1 through lv, so each of those levels needs a config entry.
		for (int i = 1; i <= lv; i++) {
			sum += EidolonManager.GetInstance().GetEidolonGiftPropMapByKey(mGiftType,i).GetStrengthen();
		}
		return sum;
	}
}
