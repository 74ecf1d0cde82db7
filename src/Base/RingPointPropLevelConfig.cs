using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// Config row for one level of a ring attribute point: the attribute id, the level and the
	/// battle stats it adds.
	/// </summary>
	public class RingPointPropLevelConfig
	{
		public RingPointPropLevelConfig(JsonValue json)
		{
			id_ = json.Get("id").GetInt();
			level_ = json.Get("level").GetInt();
			BattleProp battle = new BattleProp();
			// The battle stats sit in the row beside the id and level.
			battle.Init(json);
			battlePorpDic_ = battle.GetPropMap();
		}

		public int id_
		{
			get;
			private set;
		}

		public int level_
		{
			get;
			private set;
		}

		public Dictionary<string, string> battlePorpDic_
		{
			get;
			private set;
		}
	}
}
