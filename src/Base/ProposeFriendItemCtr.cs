/*
 * Fills one friend row in the proposal list with name, VIP level, player level and icon. When
 * either the row itself or its select button is clicked, it reports the friend's uid through the
 * delegate given to Init.
 */
using UnityEngine;
using Base;

namespace Base
{
	public class ProposeFriendItemCtr
	{
		private LSharpBehavior mBehavior;

		private UILabel nameLab;

		private UILabel vipLab;

		private GameObject mSelectBtn;

		private UILabel levelLabel;

		private KnapsackIconView iconView;


		private FriendInfo info_;

		/// <summary>
		/// Set by Init; a click before Init sends nothing because the delegate is still null.
		/// </summary>
		private SystemDelegate.IntDelegate mDelegate;

		public ProposeFriendItemCtr(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			vipLab = mBehavior.GetLabel("vip_level_lab");
			nameLab = mBehavior.GetLabel("friend_name_label");
			mSelectBtn = mBehavior.GetCtrl("SelectItemBtn");

			levelLabel = mBehavior.GetLabel("player_level_label");
			iconView = mBehavior.GetCtrl("icon_parent").GetComponent<KnapsackIconView>();

			UIEventListener.Get(mBehavior.gameObject).onClick = OnSelect;
			UIEventListener.Get(mSelectBtn).onClick = OnSelect;
		}

		public void Init(FriendInfo info,SystemDelegate.IntDelegate del)
		{
			info_ = info;
			mDelegate = del;
			vipLab.text = string.Format(LanguageManager.GetInstance().GetText("vip_level_intro"),info.mVipLevel);

			nameLab.text = info.nickName;
			// The label keeps this base_vip_hui_yuan_label text; the vip_level_intro text set
			// above is replaced.
			vipLab.text = string.Format(LanguageManager.GetInstance().GetText("base_vip_hui_yuan_label"),info.mVipLevel);

			levelLabel.text = info_.level.ToString();
			iconView.Refresh(info_.iconId, false);


		}

		private void OnSelect(GameObject go)
		{
			if (mDelegate!=null)
			{
				mDelegate(info_.uid);
			}
		}



	}
}
