namespace Base
{
	/// <summary>
	/// Base for shop rows driven by a view's LSharpBehavior: keeps the original and discounted
	/// price and the currency type, and works out which one is charged and how it is coloured.
	/// </summary>
	public abstract class StoreItemBaseController
	{
		protected const string UN_ENOUGH_COLOR = "ff0000";
		protected const string ENOUGH_COLOR = "60FF00FF";
		protected LSharpBehavior mBehavior;
		protected int mDiscountedVal;
		protected int mCostCurrencyNum;
		protected int mCurrencyType;
		protected int mEventId;
		protected DiscountStoreController mDiscVarControl;

		protected StoreItemBaseController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
		}

		protected abstract void InitBase();

		/// <summary>
		/// A discount counts only when the discounted price is positive and differs from the
		/// original.
		/// </summary>
		protected bool mIsDiscount
		{
			get
			{
				return mDiscountedVal != mCostCurrencyNum && mDiscountedVal > 0;
			}
		}

		protected virtual int GetResultValue()
		{
			if (mIsDiscount)
			{
				return mDiscountedVal;
			}
			return mCostCurrencyNum;
		}

		protected bool IsCurrencyEnough()
		{
			return GetResultValue() <= KnapsackManager.GetInstance().GetItemNum(mCurrencyType);
		}

		protected string GetResultColorValue()
		{
			string color = IsCurrencyEnough() ? ENOUGH_COLOR : UN_ENOUGH_COLOR;
			return GuildCommonFunc.GetColorString(GetResultValue() + "", color, true);
		}

		protected string GetOriColorValue()
		{
			string color = IsCurrencyEnough() ? ENOUGH_COLOR : UN_ENOUGH_COLOR;
			return GuildCommonFunc.GetColorString(mCostCurrencyNum + "", color, true);
		}
	}
}
