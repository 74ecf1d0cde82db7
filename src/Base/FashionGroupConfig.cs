using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// A row of the costume group table: a group id and the costumes in it.
	/// </summary>
	public class FashionGroupConfig
	{
		public int id;
		public List<int> fashionIds;

		/// <summary>
		/// Called once after loading: a row without costumes is an empty group.
		/// </summary>
		public void Init()
		{
			if (fashionIds == null)
			{
				fashionIds = new List<int>();
			}
		}
	}
}
