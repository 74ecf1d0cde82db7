namespace Base
{
	/// <summary>
	/// A row of the costume table: the costume id, the slot type it is worn in and its quality.
	/// </summary>
	public class FashionConfig
	{
		public int id;
		public int type;
		public int quality;

		public int GetId()
		{
			return id;
		}

		public new int GetType()
		{
			return type;
		}

		public int GetQuality()
		{
			return quality;
		}
	}
}
