using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// The extra rows of one costume, by unlock level.
	/// </summary>
	public class FashionExtraUnlockMap
	{
		private Dictionary<int, FashionExtraConfig> mUnlockMap = new Dictionary<int, FashionExtraConfig>();

		public void PutUnlockMap(FashionExtraConfig config)
		{
			mUnlockMap[config.unlockLv] = config;
		}

		public Dictionary<int, FashionExtraConfig> GetUnlockMap()
		{
			return mUnlockMap;
		}
	}
}
