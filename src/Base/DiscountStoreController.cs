using UnityEngine;

namespace Base
{
	/// <summary>
	/// The discounted price shown beside a struck original price: the currency icon and the value.
	/// </summary>
	public class DiscountStoreController : MonoBehaviour
	{
		public UISprite typeSprite;
		public UILabel discountValLab;
	}
}
