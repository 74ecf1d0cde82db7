using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// The level rows of one costume type, by quality and then level.
	/// </summary>
	public class FashionLvQualityMap
	{
		private Dictionary<int, FashionLvMap> mLvQuaMap = new Dictionary<int, FashionLvMap>();

		public void PutLvQualityMap(FashionLevelConfig config)
		{
			FashionLvMap lvMap;
			if (!mLvQuaMap.TryGetValue(config.quality, out lvMap))
			{
				lvMap = new FashionLvMap();
				mLvQuaMap[config.quality] = lvMap;
			}
			lvMap.Put(config);
		}

		public Dictionary<int, FashionLvMap> GetLvQuaMap()
		{
			return mLvQuaMap;
		}

		/// <summary>
		/// Null for a quality without rows.
		/// </summary>
		public FashionLvMap GetLvMap(int quality)
		{
			FashionLvMap lvMap;
			mLvQuaMap.TryGetValue(quality, out lvMap);
			return lvMap;
		}
	}
}
