using UnityEngine;

namespace Base
{
	/// <summary>
	/// The battle value after a change and the difference ("+120" green, "-40" red), shown on the
	/// top layer for showTime and then faded out.
	/// </summary>
	public class BattleValTipController : FadeTipController
	{
		private const string BATTLE_VAL_TIP_NAME = "BattleValTipPanel";
		private UILabel mValLabel;
		private UILabel mChangeLabel;

		public BattleValTipController(LSharpBehavior behavior) : base(behavior)
		{
			mValLabel = mBehavior.GetLabel("battle_val_label");
			mChangeLabel = mBehavior.GetLabel("battle_val_change_label");
		}

		public static GameObject Create(int oldVal, int newVal)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(BATTLE_VAL_TIP_NAME);
			BattleValTipController controller = go.GetControllerObj<BattleValTipController>();
			controller.Init(oldVal, newVal);
			return go;
		}

		public void Init(int oldVal, int newVal)
		{
			int change = newVal - oldVal;
			mValLabel.text = newVal.ToString();
			mChangeLabel.text = (change >= 0 ? "+" : string.Empty) + change;
			mChangeLabel.color = change >= 0 ? Color.green : Color.red;
			ShowOnTop(true);
		}
	}
}
