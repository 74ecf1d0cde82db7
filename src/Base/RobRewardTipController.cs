using UnityEngine;

namespace Base
{
	/// <summary>
	/// The reward popup after a rob: the reward tip on a view of its own.
	/// </summary>
	public class RobRewardTipController : RewardTipController
	{
		private const string ROB_REWARD_TIP_NAME = "RobRewardTipPanel";

		public RobRewardTipController(LSharpBehavior behavior) : base(behavior)
		{
		}

		public static new GameObject Create(RewardInfo rewardInfo)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(ROB_REWARD_TIP_NAME);
			RobRewardTipController controller = go.GetControllerObj<RobRewardTipController>();
			controller.Init(rewardInfo);
			return go;
		}
	}
}
