using UnityEngine;

namespace Base
{
	/// <summary>
	/// Tip of an item gained or spent: its name and count ("+n", or "-n" in red when a cost),
	/// fading out after showTime. Not shown immediately, it waits its turn in the TipManager.
	/// </summary>
	public class KnapsackTipController : FadeTipController
	{
		private const string KNAPSACK_TIP_NAME = "KnapsackTipPanel";
		private UILabel mNameLabel;
		private UILabel mNumLabel;

		public KnapsackTipController(LSharpBehavior behavior) : base(behavior)
		{
			mNameLabel = mBehavior.GetLabel("knapsack_tip_name_label");
			mNumLabel = mBehavior.GetLabel("knapsack_tip_num_label");
		}

		public static GameObject Create(KnapsackItem item, bool isCost, bool isShowImmediately)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(KNAPSACK_TIP_NAME);
			KnapsackTipController controller = go.GetControllerObj<KnapsackTipController>();
			controller.Init(item, isCost, isShowImmediately);
			return go;
		}

		public void Init(KnapsackItem item, bool isCost, bool isShowImmediately)
		{
			mNameLabel.text = GlobalConfig.GetKnapsackName(item.GetItemType());
			mNumLabel.text = (isCost ? "-" : "+") + item.GetNum();
			mNumLabel.color = isCost ? Color.red : Color.green;
			ShowOnTop(isShowImmediately);
		}
	}
}
