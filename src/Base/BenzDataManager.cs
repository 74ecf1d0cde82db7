namespace Base
{
	/// <summary>
	/// Loads config tables into typed rows, as DorberioDataManager does.
	/// </summary>
	public class BenzDataManager
	{
		private static BenzDataManager instance_;

		public static BenzDataManager GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new BenzDataManager();
			}
			return instance_;
		}

		public T LoadConfig<T>(string name) where T : new()
		{
			return DorberioDataManager.GetInstance().LoadConfig<T>(name);
		}
	}
}
