/*
 * Builds a bar of currency counters from a template and keeps it in step with a list of types.
 * Refresh hands the wanted count and the existing count to GuildCommonFunc.ItemReusedFunc, whose
 * callbacks create, refill or hide CurrencyItemController entries by index, and then repositions
 * the grid. Amounts are redrawn on each "guide_network_event", a listener that Init adds and
 * OnDestroy must remove. An add click on any tracked counter opens the buy flow for that type.
 */
using System.Collections.Generic;
using UnityEngine;
 
namespace Base
{
	public class CurrencyShowController
	{
		private const string GUI_PATH = "CurrencyShow";
		private LSharpBehavior mBehavior;
		private GameObject mPreItem;
		private UIGrid mGrid;
		private List<CurrencyItemController> mCurrencyItemControllers;
		private List<int> mCurrencyTypes;
		
		private int mClickAddCurrencyType;
		private bool mIsShowAddBtn;
		public CurrencyShowController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mPreItem = mBehavior.GetCtrl("currency_item_go");
			// The template stays hidden; CurrencyItemController.Create activates each clone.
			mPreItem.SetActive(false);
			mGrid = mBehavior.GetGrid("currency_itemparent_grid");
		}
		
		public static CurrencyShowController Create(GameObject parent, bool isShowAddBtn, List<int> currencyTypes)
		{
			GameObject obj = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			CurrencyShowController result = BaseBehavior.GetControllerObj<CurrencyShowController>(obj);
			NGUIUtility.SetParentToIdentity(obj, parent);
			result.Init(isShowAddBtn, currencyTypes);
			return result;
		}
		
		private void Init(bool isShowAddBtn, List<int> currencyTypes)
		{
			mCurrencyItemControllers = new List<CurrencyItemController>();
			// The listener holds a reference to this controller until OnDestroy removes it.
			EventNotificationCenter.GetInstance().AddListener<int>("guide_network_event", RefreshCurrencyItemNum);	
			Refresh(isShowAddBtn, currencyTypes);
		}
		
		public void Refresh(bool isShowAddBtn, List<int> currencyTypes)
		{
			// The list is kept by reference, and the reuse callbacks below index into it.
			mCurrencyTypes = currencyTypes;
			mIsShowAddBtn = isShowAddBtn;
			GuildCommonFunc.ItemReusedFunc(
				currencyTypes.Count,
				mCurrencyItemControllers.Count,
				OnItemReuseAdd,
				OnItemReuseRefresh,
				OnItemReuseUnuned);
				
			mGrid.Reposition();
		}
		
		private void OnItemReuseAdd(int index)
		{
			CurrencyItemController controller = CurrencyItemController.Create(mGrid.gameObject, mPreItem, mCurrencyTypes[index], mIsShowAddBtn);
			controller.actAddClick = OnItemAddBtnClick;
			mCurrencyItemControllers.Add(controller);
		}
		
		private void OnItemReuseRefresh(int index)
		{
			mCurrencyItemControllers[index].Refresh(mCurrencyTypes[index], mIsShowAddBtn);
		}
		
		private void OnItemReuseUnuned(int index)
		{
			// A hidden counter stays in mCurrencyItemControllers, so a later Refresh with more
			// types can reuse it through OnItemReuseRefresh.
			mCurrencyItemControllers[index].gameObject.SetActive(false);
		}
		
		/// <summary>
		/// The counter made here is not put into mCurrencyItemControllers and gets no actAddClick,
		/// so event refreshes and Refresh do not reach it.
		/// </summary>
		public void Add(int currenctType, bool bReposition = true)
		{
			CurrencyItemController.Create(mGrid.gameObject, mPreItem, currenctType, true);
			if(bReposition)
			{
				mGrid.Reposition();
			}
		}
		
		/// <summary>
		/// The event's int argument is not used; every tracked counter re-reads its own amount,
		/// hidden ones included.
		/// </summary>
		private void RefreshCurrencyItemNum(int type)
		{
			for(int i = 0; i < mCurrencyItemControllers.Count; i++)
			{
				mCurrencyItemControllers[i].RefeshNums();
			}
		}
		
		private void OnItemAddBtnClick(int currencyType)
		{
			mClickAddCurrencyType = currencyType;
			KnapsackBuyFactory.GetInstance().CreateBuyInfo(currencyType); 
		}
		
		public void OnDestroy()
		{
			EventNotificationCenter.GetInstance().RemoveListener<int>("guide_network_event", RefreshCurrencyItemNum);	
		}
	} 
}
