/*
 * Abstract base for gift store entries. A subclass fills the original price, discounted price and
 * currency type in InitBase. The helpers then choose the price charged, compare it with the
 * backpack count of that currency, and format it in green or red.
 */
using UnityEngine;
namespace Base {
	public abstract class GiftStoreItemBaseController : MonoBehaviour {
		protected const string UN_ENOUGH_COLOR = "ff0000";
		protected const string ENOUGH_COLOR = "60FF00FF";
		protected int mDiscountedVal;//现价
		protected int mCostCurrencyNum;//原价
		protected int mCurrencyType;//硬币类型
		protected int mEventId;
		protected DiscountStoreController mDiscVarControl;
		protected abstract void InitBase();

		/// <summary>
		/// A discount counts only when the discounted value is positive and differs from the
		/// original. For example, 100/80 charges 80, while 100/0 and 100/100 charge 100.
		/// </summary>
		protected bool mIsDiscount {
			get {
				if (mDiscountedVal != mCostCurrencyNum
					&& mDiscountedVal > 0) {
					return true;
				}
				return false;
			}
		}

		protected virtual int GetResultValue() {
			if (mIsDiscount) {
				return mDiscountedVal;
			}
			return mCostCurrencyNum;
		}

		/// <summary>
		/// Equal amounts count as enough.
		/// </summary>
		protected bool IsCurrencyEnough() {
			return GetResultValue() <= KnapsackManager.GetInstance().GetItemNum(mCurrencyType);
		}

		protected string GetResultColorValue() {
			string color = ENOUGH_COLOR;
			if (!IsCurrencyEnough()) {
				color = UN_ENOUGH_COLOR;
			}
			return GuildCommonFunc.GetColorString(GetResultValue() + "", color, true);
		}

		protected string GetOriColorValue() {
			string color = ENOUGH_COLOR;
			if (!IsCurrencyEnough()) {
				color = UN_ENOUGH_COLOR;
			}
			return GuildCommonFunc.GetColorString(mCostCurrencyNum + "", color, true);
		}

		public virtual void RefreshCostInfo() { }
	}
}
