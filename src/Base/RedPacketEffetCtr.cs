using UnityEngine;

namespace Base
{
	/// <summary>
	/// The opening of a red packet from the spouse: shows the effect with the amount received and
	/// adds it to the player's currency.
	/// </summary>
	public class RedPacketEffetCtr
	{
		private LSharpBehavior mBehavior;
		private UILabel mNumLabel;

		public RedPacketEffetCtr(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mNumLabel = mBehavior.GetLabel("red_packet_num_label");
		}

		/// <summary>
		/// The reply of collecting the packet: the amount ("num") and the currency change.
		/// </summary>
		public void Init(JsonValue json)
		{
			RewardManager.GetInstance().ProcessCurrency(json, false, false);
			mNumLabel.text = json.Get("num").GetInt().ToString();
			mBehavior.gameObject.SetActive(false);
			mBehavior.gameObject.SetActive(true);
		}
	}
}
