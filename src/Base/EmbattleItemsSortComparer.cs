using System.Collections.Generic;
using Msg.GuildMsg;

namespace Base
{
	/// <summary>
	/// Orders the eidolons of an embattle list: those whose ids are in the given team (a JSON
	/// array of eidolon ids) first, then by the sort type.
	/// </summary>
	public class EmbattleItemsSortComparer : IComparer<EidolonInfo>
	{
		protected EmbattleSortType mType;
		protected List<int> mTeamIds = new List<int>();

		public EmbattleItemsSortComparer(EmbattleSortType type, JsonValue json)
		{
			mType = type;
			if (json != null)
			{
				for (int i = 0; i < json.GetLength(); ++i)
				{
					mTeamIds.Add(json.Get(i).GetInt());
				}
			}
		}

		public int Compare(EidolonInfo info1, EidolonInfo info2)
		{
			bool inTeam1 = mTeamIds.Contains(info1.GetEidolonID());
			bool inTeam2 = mTeamIds.Contains(info2.GetEidolonID());
			if (inTeam1 != inTeam2)
			{
				return inTeam1 ? -1 : 1;
			}
			if (mType == EmbattleSortType.LV_STAR_NATURE_EXP)
			{
				return GuildCommonFunc.SortEidolonByLvStarNatureExp(info1, info2);
			}
			return 0;
		}
	}
}
