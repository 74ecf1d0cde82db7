using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// One row of the guild skill upper level table: the highest level a skill can reach.
	/// </summary>
	public class GuildSkillUpConfig
	{
		public int id { get; set; }
		public int maxLevel { get; set; }
		// What raising the guild's highest level to maxLevel costs.
		public List<KnapsackItem> costInfo { get; set; }

		public int GetId()
		{
			return id;
		}

		public int GetMaxLevel()
		{
			return maxLevel;
		}
	}
}
