namespace GCData
{
	/// <summary>
	/// The third-party stores whose goods the more-recharge shop lists; the name of each is the
	/// store id it asks the shop server for.
	/// </summary>
	public class DiSanFangShop
	{
		public enum Di_san_fang
		{
			p_u = 0,
			p_c,
			p_b,
			p_c_th,
			p_b_th,
			p_x_th,
			p_m_th,
		}
	}
}
