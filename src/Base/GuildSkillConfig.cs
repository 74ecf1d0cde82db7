using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// One row of the guild skill level table (skill id and level, with the cost of learning that
	/// level). Its properties are filled by the loader, so Init must be called afterwards.
	/// </summary>
	public class GuildSkillConfig
	{
		public int id { get; set; }
		public int level { get; set; }
		public List<KnapsackItem> costInfo { get; set; }

		public void Init()
		{
			if (costInfo == null)
			{
				costInfo = new List<KnapsackItem>();
			}
		}

		public int GetId()
		{
			return id;
		}

		public int GetLevel()
		{
			return level;
		}
	}
}
