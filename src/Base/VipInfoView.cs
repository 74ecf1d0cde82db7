namespace Base
{
	/// <summary>
	/// The player's VIP block: the level, the score toward the next level as a bar and a number,
	/// and optionally the text of what the next level needs.
	/// </summary>
	public class VipInfoView
	{
		private LSharpBehavior mBehavior;
		private UILabel mLevelLabel;
		private UISlider mExpSlider;
		private UILabel mExpLabel;
		private UILabel mNextTipLabel;

		public VipInfoView(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mLevelLabel = mBehavior.GetLabel("vip_level_label");
			mExpSlider = mBehavior.GetSlider("vip_exp_slider");
			mExpLabel = mBehavior.GetLabel("vip_exp_label");
			mNextTipLabel = mBehavior.GetLabel("vip_next_tip_label");
		}

		/// <summary>
		/// At the top level the bar is full and there is no next level to tell of.
		/// </summary>
		public void Init(bool showNextTip)
		{
			VipManager vip = VipManager.GetInstance();
			int level = vip.GetVipLevel();
			int score = vip.GetVipScore();
			mLevelLabel.text = "VIP" + level;
			VipConfig next = vip.GetVipConfigByLv(level + 1);
			if (next == null)
			{
				mExpSlider.value = 1f;
				mExpLabel.text = score.ToString();
				mNextTipLabel.gameObject.SetActive(false);
				return;
			}
			mExpSlider.value = next.GetStartExp() > 0 ? (float)score / next.GetStartExp() : 1f;
			mExpLabel.text = score + "/" + next.GetStartExp();
			mNextTipLabel.gameObject.SetActive(showNextTip);
			mNextTipLabel.text = string.Format(LanguageManager.GetInstance().GetText("vip_next_level_tip"), next.GetStartExp() - score, level + 1);
		}
	}
}
