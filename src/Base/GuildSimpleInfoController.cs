namespace Base
{
	/// <summary>
	/// The part of a guild panel that shows a guild's name and level.
	/// </summary>
	public class GuildSimpleInfoController
	{
		protected LSharpBehavior mBehavior;
		protected UILabel mNameLabel;
		protected UILabel mLevelLabel;

		public GuildSimpleInfoController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mNameLabel = mBehavior.GetLabel("guildsampleinfo_name_label");
			mLevelLabel = mBehavior.GetLabel("guildsampleinfo_level_label");
		}

		public void Refresh(GuildSimpleInfo info)
		{
			mNameLabel.text = info.GetGuildName();
			mLevelLabel.text = "Lv" + info.GetGuildLevel();
		}
	}
}
