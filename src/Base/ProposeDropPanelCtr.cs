/*
 * Shows a scrollable list of friends the player can propose to and reports the chosen friend
 * through a callback. The constructor wires the close buttons and builds the list at once; Create
 * then stores the callback, which is read only when an item is tapped. Init keeps friends whose
 * heroId differs from the player's hero and whose level is at least 15. It stores them both in
 * order, for the endless list, and by uid, for lookup on selection.
 */
using System.Collections.Generic;
using UnityEngine;
using Base;

namespace Base
{
	public class ProposeDropPanelCtr
	{



	    public delegate void OnSelectConfirm(FriendInfo info);

		private GameObject mSelectEndBtn;
	    private GameObject mCloseBtn;
		private GameObject mPreItem;

		private LSharpBehavior mBehavior;

		private OnSelectConfirm onConfirm;
		private UIComponent mRoot;
		private UIEndlessList mLessList;

		private List<FriendInfo> isomerismList = new List<FriendInfo>();
		private Dictionary<int,FriendInfo> mData = new Dictionary<int, FriendInfo>();


		public ProposeDropPanelCtr(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mRoot = mBehavior.GetComponent<UIComponent>();
			mLessList = mBehavior.GetComponent<UIEndlessList>();
			mPreItem = mBehavior.GetCtrl("friend_item_obj");
			mSelectEndBtn = mBehavior.GetCtrl("select_end_btn");
		    mCloseBtn = mBehavior.GetCtrl("CloseBtn");

			UIEventListener.Get(mSelectEndBtn).onClick = OnClose;
		    UIEventListener.Get(mCloseBtn).onClick = OnClose;
			Init();
		}
		
		public static ProposeDropPanelCtr Create(OnSelectConfirm del)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject("ProposeDropFriendList");
			ProposeDropPanelCtr ctr = BaseBehavior.GetControllerObj<ProposeDropPanelCtr>(go);
			ctr.onConfirm = del;

			return ctr;
		}

		private void Init()
		{
			List<FriendInfo> fris = FriendManager.GetInstance().GetFriendList();

			// A friend qualifies only if both checks pass: a level 20 friend passes only with a
			// different heroId, and a level 14 friend never passes.
			int herid = HeroManager.GetInstance().GetHeroInfo().GetCharactorId();


			int min = 15;

			foreach (var fri in fris)
			{
				if (fri.heroId != herid && fri.level>=min)
				{
					isomerismList.Add(fri);
					// If two friends share a uid, mData keeps the later one while isomerismList
					// holds both.
					mData[fri.uid] = fri;
				}
			}

			// An empty filtered list skips the endless list and shows a no-candidate tip on the BG
			// control instead.
			if (isomerismList.Count>0)
			{
				mLessList.Init(OnInitItem, isomerismList.Count, mPreItem);
			}
			else
			{
				ListIsNullTipControl.Create(LanguageManager.GetInstance().GetText("none_can_propose_friend"),
					mBehavior.GetCtrl("BG"), true);
			}
			
		}

		/// <summary>
		/// realIndex indexes isomerismList, the list whose count sized the endless list.
		/// </summary>
		private void OnInitItem(GameObject itemObj, int realIndex)
		{
			ProposeFriendItemCtr ctr = BaseBehavior.GetControllerObj<ProposeFriendItemCtr>(itemObj);

			ctr.Init(isomerismList[realIndex],OnSelectItem);
		}

		private void OnSelectItem(int value)
		{
			// Only uids from the filtered set close the panel; unknown ids are ignored, and a null
			// callback just closes it.
			if (mData.ContainsKey(value))
			{
				if (onConfirm!=null)
				{
					onConfirm(mData[value]);
				}
				OnClose(null);
			}
		}


		private void OnClose(GameObject go)
		{
			mRoot.End();
			
		}
	}
}
