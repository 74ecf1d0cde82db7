using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// Equipment rules read from the equipment table.
	/// </summary>
	public class EquipmentBLL
	{
		/// <summary>
		/// The battle props of the equipment's table row (prop name to value), or null when the
		/// equipment is unknown or has none.
		/// </summary>
		public Dictionary<string, string> GetBasicProp(int equipId)
		{
			HeroEquipmentConfig config = HeroManager.GetInstance().GetEquipmentByType(equipId);
			if (config == null)
			{
				return null;
			}
			Dictionary<string, string> props = config.GetExtraProp().GetPropMap();
			return props.Count > 0 ? props : null;
		}
	}
}
