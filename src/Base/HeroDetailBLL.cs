using System;

namespace Base
{
	/// <summary>
	/// The hero's nature, which comes from the beast (dragon) of the default attack team.
	/// </summary>
	public class HeroDetailBLL
	{
		private int GetDragonNature()
		{
			AttackTeamInfo team = EmbattleManager.GetInstance().GetEmbattleInfo();
			int dragonId = team.GetDragonId(team.GetDefauleAttackTeam());
			return GlobalConfig.GetInstance().GetNatureTypeByDragonId(dragonId);
		}

		/// <summary>
		/// The nature's name, as companions show theirs ("eidolon_nature_color_" + nature).
		/// </summary>
		public string GetDragonName()
		{
			return LanguageManager.GetInstance().GetText("eidolon_nature_color_" + GetDragonNature());
		}

		/// <summary>
		/// The nature's sprite name, the NatureType member name.
		/// </summary>
		public string GetDragonNatureIcon()
		{
			return Enum.GetName(typeof(NatureType), GetDragonNature());
		}
	}
}
