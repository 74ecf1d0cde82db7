namespace Base
{
	/// <summary>
	/// One creature of a grapple opponent's teams, as its icon shows it.
	/// </summary>
	public class MemberInfo
	{
		public int iconId;
		public int starId;
		public int runesLevel;

		public MemberInfo(int iconId, int starId, int runesLevel)
		{
			this.iconId = iconId;
			this.starId = starId;
			this.runesLevel = runesLevel;
		}
	}
}
