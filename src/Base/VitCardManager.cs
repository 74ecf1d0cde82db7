/*
 * Builds the eidolon rebirth selection screen, a success popup and a reward icon. The select
 * control filters the player's owned eidolons into an endless list. It binds one row controller to
 * each visible row. Every row reads and toggles ids in the control's shared `list`, with at most
 * five ids selected. Confirming hands that list to the rebirth controller, refreshes it and closes
 * the panel. `Create` must set `mControl` before `Init` runs, because `Init` copies the
 * controller's current selection.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using LuaInterface;
using enums;
using System.IO;
using Phantom;

namespace Base{
	/// <summary>
	/// Drives one row of the selection list. Its widgets are looked up by control name once, in the
	/// constructor, and `Init` then rebinds the row to a config whenever the endless list reuses
	/// it.
	/// </summary>
	public class EidolonRebirthItemController
    {
		public GameObject icon;
		public GameObject eidolonObj;
		protected UISprite itemNatureIcon;
		UILabel starParentLabel;
		UILabel itemLvParentLabel;
		UILabel itemNameParentLabel;	
	    UILabel mEidolonListItemSwoodParent;
	    UILabel mEidolonListItemSwoodLabel;
		protected UILabel eidolonItemNum;
	    EidolonConfig mConfig_;
	    LSharpBehavior behavior_;                 
		EidolonRebirthController mRebirthContr;
		EidolonRebirthSelectControl mSelectContr;
		public GameObject  selectObj;
		int mNature;
		bool isAdvance = false;
		
	    public EidolonRebirthItemController(LSharpBehavior behavior)
	    {	
            behavior_ = behavior;
	        selectObj = behavior_.GetCtrl("select_sprite");
            icon = behavior_.GetCtrl("eidolon_list_item_icon_sprite");
            itemNatureIcon = behavior_.GetSprite("eidolon_list_item_nature_sprite");         
	        starParentLabel = behavior_.GetLabel("eidolon_list_item_star_parent");
            itemLvParentLabel = behavior_.GetLabel("eidolon_list_item_lv_parent");
            itemNameParentLabel = behavior_.GetLabel("eidolon_list_item_name_parent");
	        mEidolonListItemSwoodParent = behavior_.GetLabel("eidolon_list_item_swood_parent");
	        mEidolonListItemSwoodLabel = behavior_.GetLabel("eidolon_list_item_swood_label");
            eidolonItemNum = behavior_.GetLabel("eidolon_item_num_label");
	    }
	
	    /// <summary>
	    /// Entry point used by the select control's `OnitE` callback each time this row is shown
	    /// for an index.
	    /// </summary>
	    public void RefreshE(EidolonConfig config, EidolonRebirthSelectControl handBookC)
	    {          
            Init(config,handBookC);
	    }
		
	    public void Init(EidolonConfig config,EidolonRebirthSelectControl handBookC)
	    {
	        this.mConfig_ = config;
			this.mNature = this.mConfig_.GetNature();
			this.eidolonObj = this.behavior_.gameObject;
	        this.mSelectContr = handBookC;
	        this.mRebirthContr = handBookC.mControl;
	        // The highlight comes from the shared list rather than from row state, so a recycled
	        // row shows the right selection for its new eidolon.
	        this.selectObj.SetActive(mSelectContr.list.Contains(mConfig_.GetId()));
            // Assigning `onClick` replaces the previous handler, so rebinding a recycled row does
            // not stack click handlers.
            UIEventListener.Get(this.eidolonObj).onClick = OnClickItem;
            this.behavior_.gameObject.name = config.GetId().ToString();
	        ShowInfo();
		}
			
		public int GetNature()
		{
			return mNature;
		}
	    
	    /// <summary>
	    /// Redraws only when this row currently shows the given id. It returns early if the row has
	    /// no behavior.
	    /// </summary>
	    public void RefreshPanel(int _mEidolonId)
	    {
	        if (this.behavior_ == null)
	        {
	           return;
	        }
	        if (this.mConfig_.GetId() == _mEidolonId)
	        {
	             this.ShowInfo();
	        }
	    }

	    /// <summary>
	    /// Toggles this id in the shared selection. For example, with five ids already selected,
	    /// clicking an unselected row changes nothing, while clicking a selected row removes it and
	    /// leaves four.
	    /// </summary>
	    public void OnClickItem(GameObject go)
	    {
			if (mSelectContr.list.Contains(mConfig_.GetId()))
			{
				mSelectContr.list.Remove(mConfig_.GetId());
				selectObj.SetActive(false);
			}
			else
			{
				if (mSelectContr.list.Count < 5)
				{
					mSelectContr.list.Add(mConfig_.GetId());
					selectObj.SetActive(true);
				}
			}
	    }
	    
	    
		/// <summary>
		/// The icon and name are always refreshed. Level, battle combat, stars and the combat
		/// caption are written only when `EidolonManager` has owned info for this id.
		/// </summary>
		void ShowInfo()
	    {
			isAdvance = false;
	        GameObject iconObj = icon.transform.parent.gameObject;
	        KnapsackIconView view = iconObj.GetComponent<KnapsackIconView>();
	        view.Refresh(this.mConfig_.GetId(), false);

            EidolonInfo info = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(this.mConfig_.GetId());
	       
	        if (info != null)
	        {
	            mEidolonListItemSwoodParent.gameObject.SetActive(true);
	            mEidolonListItemSwoodParent.text = LanguageManager.GetInstance().GetText("eidolon_list_item_swood_parent");
	            itemLvParentLabel.text =  info.GetLevel().ToString();
	          	mEidolonListItemSwoodLabel.text = info.GetBattleCombat().ToString();
				starParentLabel.text =BJUtility.CreateQualityStarMini(info.GetStar());
	        }
	        itemNameParentLabel.text = this.mConfig_.GetName();         
	    }
    }
	
	/// <summary>
	/// Controls the selection panel: it builds the filtered eidolon list, filters it by nature tab
	/// and keeps the working selection until confirm.
	/// </summary>
	public class EidolonRebirthSelectControl
	{
        private const string GUI_PATH = "EidolonRebirthSelectPanel";
	    private UILabel mTitleName;
	    private BJLanguageTextPair mDesc;
        private LSharpBehavior mBehavior;
	    private List<EidolonConfig> eidolonArray_;
	    private GameObject mPreItem;
	    private GameObject mParentGrid;
		/// <summary>
		/// Six tab objects, indexed by `NatureType` value. Each is found by the enum member's name.
		/// </summary>
		private GameObject[] mState = new GameObject[6];
		public List<EidolonRebirthItemController> mItemCtrs = new List<EidolonRebirthItemController>();
		/// <summary>
		/// Working selection of eidolon ids. Row controllers add and remove ids here, and
		/// `OnConfirmE` passes it to the rebirth controller.
		/// </summary>
		public List<int> list = new List<int>();
		public EidolonRebirthController mControl;
         UIMultiEndlessList mTempMultiEndless;
	    GameObject confirmBtn_;
	    public EidolonRebirthSelectControl(LSharpBehavior behavior)
	    {
            mBehavior = behavior;
	        confirmBtn_ = mBehavior.GetCtrl("confirmed_btn");
            if (confirmBtn_ != null)
            {
                UIEventListener.Get(confirmBtn_).onClick = OnConfirmE;
            }
            mTitleName = mBehavior.GetLabel("arena_explain_name_label");
            mTitleName.text = LanguageManager.GetInstance().GetText("eidolon_rebirth_select_title");
	        mPreItem = mBehavior.GetCtrl("eidolon_list_item_obj");
	        mParentGrid = mBehavior.GetCtrl("eidolon_grid");
			for (int i = 0; i < mState.Length; i++)
			{
				mState[i] = mBehavior.GetCtrl(((NatureType)i).ToString());
			}
	        mTempMultiEndless = new UIMultiEndlessList(behavior, 3, "all");
			mTempMultiEndless.subItemGrid.cellWidth = 480;
	        // Tab index to nature: 0 all, 1 water, 2 fire, 3 wood, 4 dark, 5 bare. Each handler
	        // passes that same number to `SelectType`.
	        UIEventListener.Get(mState[0]).onClick = OnAll;
	        UIEventListener.Get(mState[1]).onClick = OnWater;
	        UIEventListener.Get(mState[4]).onClick = OnDark;
	        UIEventListener.Get(mState[2]).onClick = OnFire;
	        UIEventListener.Get(mState[5]).onClick = OnBare;
	        UIEventListener.Get(mState[3]).onClick = OnWood;
	    }
		
		/// <summary>
		/// Sets `mControl` before `Init`, because `Init` reads `mControl.selectEidolons` and
		/// `GetEidolonList` reads the controller's tab state.
		/// </summary>
		public static EidolonRebirthSelectControl Create(EidolonRebirthController cont)
        {
            GameObject prefabObj = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
	        var  tmpBaseView = BaseBehavior.GetControllerObj<EidolonRebirthSelectControl>(prefabObj);  
			tmpBaseView.mControl = cont;
			tmpBaseView.Init();   
			return tmpBaseView;
		}

	    private void OnConfirmE(GameObject go)
	    {
			// Assigns the same list object, so from here on the rebirth controller and this
			// control share it.
			mControl.selectEidolons = list;
			mControl.RefreshAll();			
			Exit();
	    }
	    
	    /// <summary>
	    /// Keeps owned eidolons that pass three checks. On tab 0 it keeps only invested ones,
	    /// meaning `IsFeedEidolon` is true. It skips any eidolon in an embattle attack team. On tab
	    /// 6 it also skips grapple attackers.
	    /// </summary>
	    private List<EidolonConfig> GetEidolonList()
	    {
			List<EidolonConfig> configs = EidolonManager.GetInstance().GetEidolonArray(0, 0);
			List<EidolonConfig> listEidolon = new List<EidolonConfig>();
			List<int> grappleAttackEid = new List<int>();

			// Grapple attackers are gathered only when navigation step 10053 exists and its
			// condition is met. Only positive ids from each team row are kept.
			NavigationStepData navStepGrapple = NavigationDataManager.instance.GetNavPathConfig(10053);
			if (null != navStepGrapple)
			{
				if (GuideCondition.IsFulfil(navStepGrapple.conditionConfig))
				{
					JsonValue attackTeam = EidolonGrappleManager.GetInstance().GetGrappleInfo().GetAttackTeam();
					for (int i = 0; i < attackTeam.GetLength(); i++)
					{
						JsonValue oneLine = attackTeam.Get(i);
						for (int j = 0; j < oneLine.GetLength(); j++)
						{
							if (oneLine.Get(j).GetInt() > 0)
								grappleAttackEid.Add(oneLine.Get(j).GetInt());
						}
					}
				}
			}

			foreach (EidolonConfig item in configs)
			{
				if ((EidolonRebirthController.mTabState==0)&&!IsFeedEidolon(item.GetId()))
					continue;
				if (EmbattleManager.GetInstance().GetEmbattleInfo().GetAttackTeamsByAttackId(item.GetId()))
					continue;
				if (EidolonRebirthController.mTabState == 6 && grappleAttackEid.Contains(item.GetId()))
					continue;

				if (EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(item.GetId()) != null)
					listEidolon.Add(item);
			}

			return listEidolon;
		}

		/// <summary>
		/// Returns true if the eidolon has any progress: level above 1, star above 1, any awake
		/// level above 0, or any gift talent level above 0. For example, level 1, star 1, all awake
		/// levels 0 and no talents gives false. It also returns false for an eidolon the player
		/// does not own.
		/// </summary>
		public bool IsFeedEidolon(int eidolonId)
		{
			EidolonInfo eidolonInfo = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(eidolonId);
			if (null == eidolonInfo)
				return false;
			if (eidolonInfo.GetLevel() > 1)
				return true;
			var configs = EidolonManager.GetInstance().GetEidolonMap();
			EidolonConfig config = configs[eidolonId];

			int unlockStar = 1;
			int star = eidolonInfo.GetStar();
			int step = eidolonInfo.GetStep();

			if (star > unlockStar)
				return true;

			AwakeInfo awakeInfo = AwakeManager.GetInstance().GetCurItemDic(eidolonId);

			// The fifth slot is fixed at 0, so only the first four awake levels can return true.
			int[] awakeLv = new int[5] { 
			awakeInfo.GetAttackLevel(),
			awakeInfo.GetArmoLevel(),
			awakeInfo.GetHPLevel(),
			awakeInfo.GetMagicAttackLevel(),
			0,
			};

			for(int i = 0;i < 5;i++)
			{
				if (awakeLv[i] > 0)
					return true;
			}
			//成长解锁
			foreach (var value in eidolonInfo.GetGiftInfo().Values)
			{
				int curLv = value.GetCurTalentLv();
				if (curLv > 0)
				{
					return true;
				}
			}
			return false;
		}

		void OnAll(GameObject go)
		{
			SelectType(0);
		}
		void OnWater(GameObject go)
		{
			SelectType(1);
		
		}
		void OnDark(GameObject go)
		{
			SelectType(4);
		}
		void OnFire(GameObject go)
		{
			SelectType(2);
		}
		void OnBare(GameObject go)
		{
			SelectType(5);
		}
		void OnWood(GameObject go)
		{
			SelectType(3);
		}
	    
	    /// <summary>
	    /// Starts the endless list with `OnitE` as the per-row binder, then hides the template item
	    /// the rows are cloned from.
	    /// </summary>
	    private void RefreshEidolonList()
	    {      
	        if (eidolonArray_ != null)
	        {
                   mTempMultiEndless.Init(OnitE, eidolonArray_.Count, mPreItem);
	        }
	        mPreItem.SetActive(false);
	    }
	    
	    /// <summary>
	    /// Maps `realIndex` straight into `eidolonArray_`, so the list count given to the endless
	    /// list must match this array.
	    /// </summary>
	    private void OnitE(GameObject itemObj, int realIndex)
	    {			
			EidolonRebirthItemController ctrler = BaseBehavior.GetControllerObj<EidolonRebirthItemController>(itemObj);
	        ctrler.RefreshE(eidolonArray_[realIndex],this);
	    }

	    /// <summary>
	    /// Nature 0 swaps in a new full list. Any other nature clears the current array in place
	    /// and refills it from a fresh filtered list. For example, nature 2 keeps only configs
	    /// whose `GetNature()` returns 2.
	    /// </summary>
	    public void SelectType(int nature)
	    {

			if (nature == 0)
			{
				eidolonArray_ = GetEidolonList();
				mTempMultiEndless.RefreshTotalCount(eidolonArray_.Count);
				mTempMultiEndless.Refresh(true);
				return;
			}
			eidolonArray_.Clear();
			List<EidolonConfig> configs = GetEidolonList();
			for (int i=0;i<configs.Count;i++)
			{
				if (configs[i].GetNature() != nature)
					continue;
				eidolonArray_.Add(configs[i]);
			}
			mTempMultiEndless.RefreshTotalCount(eidolonArray_.Count);
			mTempMultiEndless.Refresh(true);
	    }
		
	    /// <summary>
	    /// Copies the controller's ids into its own list rather than sharing them, so edits reach
	    /// the controller only through confirm. If no eidolon qualifies, it shows an empty-list
	    /// tip.
	    /// </summary>
	    public void Init()
	    {
			for (int i=0;i<mControl.selectEidolons.Count;i++)
			{
				this.list.Add(mControl.selectEidolons[i]);
			}
			eidolonArray_ = GetEidolonList();
			RefreshEidolonList();
			if(eidolonArray_.Count == 0)
			{
				ListIsNullTipControl.Create(LanguageManager.GetInstance().GetText("no_eidolon_can_reborn"), mBehavior.gameObject);
			}
	    }
	    
	    public void Exit()
	    {
			mBehavior.gameObject.GetComponent<UIComponent>().End();
	    }
	}

	/// <summary>
	/// Popup that reports rebirth or recycle success. It scales open, stays up, then scales shut.
	/// </summary>
	public class EidolonRebirthSuccessPanCtr: MonoBehaviour
	{
		private const string GUI_PATH = "EidolonRebirthSuccessPanel";
		public UILabel eidolonLab;
		public void Awake() 
		{
			InitStart();
			StartCoroutine(EnterPanel(true));
		}

		/// <summary>
		/// The label text chooses between the reborn and recycle message keys.
		/// </summary>
		public static EidolonRebirthSuccessPanCtr Creat(bool isReborn = true)
		{
			GameObject prefabObj = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
			var component =  prefabObj.GetComponent<EidolonRebirthSuccessPanCtr>();
			component.eidolonLab.text = LanguageManager.GetInstance().GetText(isReborn ? "eidolon_reborn_success" : "eidolon_recycle_success");
			return component;  
		}
		
		/// <summary>
		/// Zeroes the x rotation, moves the panel to the top UI layer and pushes its local z to
		/// -10000.
		/// </summary>
		protected void InitStart()
		{       
			Vector3 relPos = transform.localEulerAngles;
			relPos.x = 0;
			transform.localEulerAngles = relPos;
			UIManager.GetInstance().CreateTopLayer(transform);
			Vector3 pos = transform.localPosition;
			pos.z = -10000;
			transform.localPosition = pos;			
			
		}
		
		void OnExit() 
		{
			StartCoroutine(EnterPanel( false));
		}

		
		/// <summary>
		/// On enter, it squashes Y to 0 and tweens back to the original scale over 0.15s.
		/// `OnComplete` then calls `OnExit`, which waits 1.1s, resets the scale to (1,1,1) and
		/// tweens Y to 0 over 0.15s, for about 1.4s in total.
		/// </summary>
		System.Collections.IEnumerator EnterPanel(bool isEnter)
		{
			GameObject obj = this.gameObject;
			Vector3 sca = this.gameObject.transform.localScale;
			if(isEnter)
			{
				obj.transform.localScale = new Vector3(1, 0, 1);
				var parms = new Holoville.HOTween.TweenParms().Prop("localScale",sca).OnComplete(OnExit);
				Holoville.HOTween.HOTween.To(obj.transform, 0.15f, parms);
				yield break;			
			}
			else
			{
				yield return new WaitForSeconds(1.100f);
				obj.transform.localScale = new Vector3(1, 1, 1);
				var parms = new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1,0,1));
				Holoville.HOTween.HOTween.To(obj.transform, 0.15f, parms);
			}		
			
		}	
		
	}
}
/// <summary>
/// Shows one rebirth reward: the item icon, its `GetOffset` value as text, and a soul stone marker
/// for a range of item types.
/// </summary>
public class RebirthRewardItemCtr:MonoBehaviour
{
	public KnapsackIconView iconView;
	public GameObject SoultStone; 
	public UILabel numLab;	
	public void RefreshIcon(KnapsackItem item)
	{
		iconView.Refresh(item.GetItemType(), true);
		numLab.text = item.GetOffset().ToString();
		// Item types 7001 to 7999 inclusive show the soul stone marker and eidolon quality. For
		// example, 7500 shows them and 8000 hides them.
		if(item.GetItemType() >= 7001 && item.GetItemType() <= 7999)
		{
			SoultStone.gameObject.SetActive(true);
			iconView.CallMethod("ShowEidolonQuality");
		}
		else
		{
			SoultStone.gameObject.SetActive(false);
			iconView.CallMethod("CloseEidolonQuality");
		}
	}
}
