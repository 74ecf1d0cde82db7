using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// The level rows of one costume type and quality, by level.
	/// </summary>
	public class FashionLvMap
	{
		private Dictionary<int, FashionLevelConfig> mMap = new Dictionary<int, FashionLevelConfig>();

		public void Put(FashionLevelConfig config)
		{
			mMap[config.level] = config;
		}

		public Dictionary<int, FashionLevelConfig> GetMap()
		{
			return mMap;
		}

		/// <summary>
		/// Null for a level not in the table.
		/// </summary>
		public FashionLevelConfig GetConfig(int level)
		{
			FashionLevelConfig config;
			mMap.TryGetValue(level, out config);
			return config;
		}
	}
}
