namespace Base
{
	/// <summary>
	/// Opens the buy panel of a currency the player can buy with diamonds (coin, pp, the third
	/// currency), with the player's buy counts for it.
	/// </summary>
	public class KnapsackBuyFactory
	{
		private static KnapsackBuyFactory instance_ = null;

		public static KnapsackBuyFactory GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new KnapsackBuyFactory();
			}
			return instance_;
		}

		/// <summary>
		/// A currency that is not bought this way opens nothing.
		/// </summary>
		public void CreateBuyInfo(int currencyType)
		{
			CoinPpInfo info = null;
			if (currencyType == (int)CurrencyType.CURRENCY_COIN)
			{
				info = PlayerInfo.GetInstance().GetBuyCoinInfo();
			}
			else if (currencyType == (int)CurrencyType.CURRENCY_PP)
			{
				info = PlayerInfo.GetInstance().GetBuyPpInfo();
			}
			else if (currencyType == (int)CurrencyType.CURRENCY_YUAN_GU_SHI_JIAN)
			{
				info = PlayerInfo.GetInstance().GetBuyHscInfo();
			}
			if (info != null)
			{
				BuyMoneyPanelController.Create(info, currencyType);
			}
		}
	}
}
