namespace Base
{
	/// <summary>
	/// The state of one costume as read from FashionManager: its level, 0 when not owned.
	/// </summary>
	public class FashionData
	{
		private int mFashionLv;

		public void RefreshData(int fashionId)
		{
			FashionInfo info = FashionManager.GetInstance().GetFashionInfo(fashionId);
			mFashionLv = info != null ? info.GetLevel() : 0;
		}

		public int GetFashionLv()
		{
			return mFashionLv;
		}
	}
}
