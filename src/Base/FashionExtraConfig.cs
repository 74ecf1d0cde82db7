namespace Base
{
	/// <summary>
	/// A row of the costume extra table: what a costume adds once it reaches the unlock level.
	/// </summary>
	public class FashionExtraConfig
	{
		public int id;
		public int unlockLv;
		public string prop;

		/// <summary>
		/// Called once after loading: a row without a prop adds nothing.
		/// </summary>
		public void Init()
		{
			if (prop == null)
			{
				prop = string.Empty;
			}
		}
	}
}
