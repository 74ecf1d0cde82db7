/*
 * Lets an unmarried player choose a friend and spend a proposal ring to propose. OnChoose opens a
 * drop list, and OnSelect stores the chosen friend in mTarget and shows the friend's nickname.
 * OnPropose requires a target and at least one ring before it sends the propose command with the
 * friend's uid. A success reply applies currency changes, shows a tip naming the target and closes
 * the panel; a failure reply shows the target-married text.
 */
using UnityEngine;

namespace Base
{
	/// <summary>
	/// The propose panel of an unmarried player: a friend is chosen from the propose list and
	/// proposed to with a proposal ring. The friend's answer comes back as a notice mail.
	/// </summary>
	public class ProposePanelCtr
	{
		private const short PROPOSE_COMMAND = 28111;

		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private UILabel mTargetLabel;
		private UILabel mRingNumLabel;
		/// <summary>
		/// Null until a friend is picked in the drop list, and OnPropose refuses while it is null.
		/// </summary>
		private FriendInfo mTarget;

		public ProposePanelCtr(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.GetComponent<UIComponent>();
			mTargetLabel = mBehavior.GetLabel("target_name_label");
			mRingNumLabel = mBehavior.GetLabel("ring_num_label");
			mTargetLabel.text = LanguageManager.GetInstance().GetText("propose_choose_friend");
			// Shows the rings held over the one needed, e.g. 0/1. It is set only here and is not
			// updated while the panel stays open.
			mRingNumLabel.text = KnapsackManager.GetInstance().GetItemNum(BaseKnapsackType.ProposeRing) + "/1";
			UIEventListener.Get(mBehavior.GetCtrl("choose_btn")).onClick = OnChoose;
			UIEventListener.Get(mBehavior.GetCtrl("propose_btn")).onClick = OnPropose;
			UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
			// The propose list is drawn from the friend list.
			FriendManager.GetInstance().SendGetFriendRequest();
		}

		private void OnChoose(GameObject go)
		{
			ProposeDropPanelCtr.Create(OnSelect);
		}

		private void OnSelect(FriendInfo info)
		{
			mTarget = info;
			mTargetLabel.text = info.nickName;
		}

		private void OnPropose(GameObject go)
		{
			// The target is checked first, so with no friend chosen and no ring the choose-friend
			// tip wins.
			if (mTarget == null)
			{
				WeakTipController.Create(LanguageManager.GetInstance().GetText("propose_choose_friend"), true);
				return;
			}
			if (KnapsackManager.GetInstance().GetItemNum(BaseKnapsackType.ProposeRing) < 1)
			{
				Currency.CreateNoEnoughCurrencyTip(BaseKnapsackType.ProposeRing);
				return;
			}
			SocketNetCommand command = new SocketNetCommand(PROPOSE_COMMAND, OnProposeSuccess, OnProposeFail);
			command.AddField("targetGpId", mTarget.uid);
			SocketManager.GetInstance().Send(command);
		}

		private void OnProposeSuccess(JsonValue json)
		{
			RewardManager.GetInstance().ProcessCurrency(json, false, false);
			// mTarget is still the friend that was sent, so the tip names the one proposed to.
			WeakTipController.Create(string.Format(LanguageManager.GetInstance().GetText("propose_send_success"), mTarget.nickName), true);
			OnClose(null);
		}

		private void OnProposeFail(JsonValue json)
		{
			// Every failure reply shows the same married-target text, whatever the reply holds.
			WeakTipController.Create(LanguageManager.GetInstance().GetText("propose_send_fail_for_target_married"), true);
		}

		private void OnClose(GameObject go)
		{
			mRoot.End();
		}
	}
}
