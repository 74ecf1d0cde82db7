using UnityEngine;

namespace Base
{
	/// <summary>
	/// Prices under the discount events: an event that is running carries its price factor in
	/// "discount" (0.8 sells at 80%); with no such event prices stay whole.
	/// </summary>
	public class DisCountActivityFactory
	{
		private const string CORNER_MARK_PATH = "DiscountCornerMark";
		private const string STORE_VAL_PATH = "DiscountStoreVal";
		private const string ONLY_VAL_PATH = "DiscountOnlyVal";

		private static DisCountActivityFactory instance_ = null;

		public static DisCountActivityFactory GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new DisCountActivityFactory();
			}
			return instance_;
		}

		/// <summary>
		/// The price factor of the event, 1 when it is not running.
		/// </summary>
		private static float GetDiscount(int eventId)
		{
			ActivityEventData data = ActivityDataManager.instance.GetDataByEventId(eventId);
			if (data == null || data.Json == null || !data.Json.HasKey("discount"))
			{
				return 1f;
			}
			long now = GameManager.GetInstance().GetCurrentTime();
			if (now < data.beginTime || (data.endTime > 0 && now > data.endTime))
			{
				return 1f;
			}
			float discount = data.Json.Get("discount").GetFloat();
			return discount > 0f && discount < 1f ? discount : 1f;
		}

		private static bool IsDiscount(int eventId)
		{
			return GetDiscount(eventId) < 1f;
		}

		/// <summary>
		/// The price after the event's discount, rounded up.
		/// </summary>
		public static int CalculateDiscountVal(int eventId, int val)
		{
			return Mathf.CeilToInt(val * GetDiscount(eventId));
		}

		/// <summary>
		/// The discount as the shop shows it, e.g. "8" off for a factor of 0.8; empty with none.
		/// </summary>
		public static string GetDiscountStr(int eventId)
		{
			if (!IsDiscount(eventId))
			{
				return string.Empty;
			}
			return string.Format(LanguageManager.GetInstance().GetText("act_discount_unit_discount"), GetDiscount(eventId) * 10);
		}

		private GameObject AddView(GameObject site, string path)
		{
			GameObject prefab = AssetBundleLoad.Instance.LoadObject<GameObject>(path, ".prefab");
			return NGUITools.AddChild(site, prefab);
		}

		/// <summary>
		/// Puts the discount mark on the corner site while the event runs.
		/// </summary>
		public void CreateCornerValMark(GameObject site, int eventId)
		{
			if (site == null || !IsDiscount(eventId))
			{
				return;
			}
			GameObject mark = AddView(site, CORNER_MARK_PATH);
			UILabel label = mark.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = GetDiscountStr(eventId);
			}
		}

		/// <summary>
		/// Shows the discounted price and its currency under the site, offsetX to the right; null
		/// when the event gives no discount.
		/// </summary>
		public DiscountStoreController CreateDiscountStoreValObj(GameObject site, int eventId, int offsetX, int costNum, int currencyType)
		{
			if (site == null || !IsDiscount(eventId))
			{
				return null;
			}
			GameObject go = AddView(site, STORE_VAL_PATH);
			go.transform.localPosition = new Vector3(offsetX, 0, 0);
			DiscountStoreController ctrl = go.GetComponent<DiscountStoreController>();
			ctrl.typeSprite.spriteName = currencyType.ToString();
			ctrl.discountValLab.text = CalculateDiscountVal(eventId, costNum).ToString();
			return ctrl;
		}

		/// <summary>
		/// Shows only the discounted value under the site, offsetX to the right, and returns the
		/// price to charge (the whole price when there is no discount).
		/// </summary>
		public int CreateDiscountOnlyVal(GameObject site, int eventId, int offsetX, int costNum)
		{
			if (site == null || !IsDiscount(eventId))
			{
				return costNum;
			}
			int val = CalculateDiscountVal(eventId, costNum);
			GameObject go = AddView(site, ONLY_VAL_PATH);
			go.transform.localPosition = new Vector3(offsetX, 0, 0);
			UILabel label = go.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = val.ToString();
			}
			return val;
		}
	}
}
