namespace Base
{
	/// <summary>
	/// Language keys of the fake magician (nature prop addition): each value is the key that
	/// labels and tips look up.
	/// </summary>
	public class FakeMagicianLanguageString
	{
		private static FakeMagicianLanguageString instance_ = null;

		public readonly string fakemagician_title_alldepartment = "fakemagician_title_alldepartment";
		public readonly string fakemagician_title_lightdepartment = "fakemagician_title_lightdepartment";
		public readonly string fakemagician_title_darkdepartment = "fakemagician_title_darkdepartment";
		public readonly string fakemagician_title_firedepartment = "fakemagician_title_firedepartment";
		public readonly string fakemagician_title_waterdepartment = "fakemagician_title_waterdepartment";
		public readonly string fakemagician_title_wooddepartment = "fakemagician_title_wooddepartment";
		public readonly string fakemagician_tip_get_info_fail = "fakemagician_tip_get_info_fail";

		private FakeMagicianLanguageString()
		{
		}

		public static FakeMagicianLanguageString GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new FakeMagicianLanguageString();
			}
			return instance_;
		}
	}
}
