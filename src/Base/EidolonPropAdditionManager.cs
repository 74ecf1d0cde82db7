using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// Timed prop additions for the eidolons of one nature (e.g. from the guild's fake magician):
	/// each holds its rate and the game time it ends at.
	/// </summary>
	public class EidolonPropAdditionManager
	{
		private static EidolonPropAdditionManager instance_ = null;

		private Dictionary<NatureType, float> mAddRates = new Dictionary<NatureType, float>();
		private Dictionary<NatureType, long> mEndTimes = new Dictionary<NatureType, long>();

		public static EidolonPropAdditionManager GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new EidolonPropAdditionManager();
			}
			return instance_;
		}

		/// <summary>
		/// Adds addRate for remainSeconds to the eidolons of the nature; with isReplace an addition
		/// already held for that nature is replaced, else the rates add up.
		/// </summary>
		public void RegisterPropAddition(NatureType nature, int remainSeconds, float addRate, bool isReplace)
		{
			long endTime = GameManager.GetInstance().GetCurrentTime() + remainSeconds;
			if (!isReplace && mAddRates.ContainsKey(nature))
			{
				addRate += mAddRates[nature];
			}
			mAddRates[nature] = addRate;
			mEndTimes[nature] = endTime;
		}
	}
}
