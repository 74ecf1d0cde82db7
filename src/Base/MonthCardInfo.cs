namespace Base
{
	/// <summary>
	/// A diamond card the player holds: its type (a CardType) and its end time, the days left as
	/// the server sends it.
	/// </summary>
	public class MonthCardInfo
	{
		private int mCardType;
		private string mEndTime = "0";
		private bool mIsReceived;

		public void Init(JsonValue json)
		{
			mCardType = json.Get("cardType").GetInt();
			mEndTime = json.Get("endTime").IsNull() ? "0" : json.Get("endTime").GetString();
			mIsReceived = json.Get("isReceived").GetBoolean();
		}

		/// <summary>
		/// Today's diamonds of the card have been taken.
		/// </summary>
		public bool IsReceived()
		{
			return mIsReceived;
		}

		public int GetCardType()
		{
			return mCardType;
		}

		public string GetEndTime()
		{
			return mEndTime;
		}
	}
}
