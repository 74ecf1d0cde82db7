/*
 * Previews and performs eidolon rebirth and recycling. Awake reads cost and exp-item config and
 * wires the buttons. Init or RefreshAll then run the Count* methods, which add each selected id's
 * refunded items into eidolonRewards, merged by item type through AddItem. ProcessData rebuilds
 * the icons, the cost label and the flat items list from that map, then starts RefreshItems to
 * sort and draw it. The rebirth button leads through a confirm dialog to RequestData; its reply in
 * SuccessRequest updates the managers and, after Wait, clears the selection. The static mTabState
 * decides which branches run, is shared by every instance, and is reset by OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
	public class EidolonRebirthController : MonoBehaviour
	{
		/// <summary>
		/// Asset name that both Create overloads pass to AssetBundleLoad to build the panel.
		/// </summary>
		public const string EIDOLON_REBIRTH_PATH = "EidolonRebirthPanel";
		public const int COIN_REDUCE_RATE        = 1000;

		public BJLanguageTextPair mSelectOklab;
		public BJLanguageTextPair mSelectEidolonBtnLab;
		public BJLanguageTextPair mRebirthBtnLab;
		public BJLanguageTextPair mRebirthMatTitleLab;
		public BJLanguageTextPair mRuneMatLab;

		public UILabel mCostValLab;

		public PromoteController      mParentController = null;
		public EquipmentRecycleController mEquipRecycleCtr = null;

		public ArtifactRebirthController mArtifactReCtr;

		public GameObject mCostObj;
		public GameObject mEidolonTab;
		public GameObject mArtifactTab;
		public GameObject mEidolonRecycleTab;
		public GameObject mArtifactRecycleTab;
		public GameObject mEquipTab;
		public GameObject mModelPos;
		public GameObject mBaseMatGrid;
		public GameObject mRuneMatGrid;
		public GameObject mPreItem;
		public GameObject mExplainBtn;
		public GameObject mSelectBtn;
		public GameObject mSelectEidolonBtn;
		public GameObject mRebirthBtn;
		public GameObject mSelsctOkSprite;
		public GameObject mMaskObj;
		public GameObject mBaseSprite;
		public GameObject mRuneSprite;
		public GameObject mEquipObj;
		public UITable mTable;

		public GameObject mEidolonRebirthPanelChongshengEffect;

		public ListIsNullTipControl mNoneTipCtr = null;

		public int mTalentNum         = 0;
		public int mCoinDeratingRate  = 0;
		public int mNormalCost        = 0;
		/// <summary>
		/// Per-eidolon rebirth cost, read from eidolonPerfectRebornCostMoney in Awake; ProcessData
		/// and OnRebirthBtn multiply it by the number of selected ids.
		/// </summary>
		public int mPerfectCost       = 0;
		/// <summary>
		/// Exp item types sorted by descending exp value in Awake, so CountExpMaterial can split
		/// exp greedily from the largest item down.
		/// </summary>
		public int[] mExpKeys;
		public int mExpAddVale;

		public UIComponent mRoot;
		public UILabel descLab;
		public GameObject equipment_obj;
		public GameObject artifact_tab_obj;
		public GameObject runeContentDragCollider;
		public GameObject eidolon_tab_obj;
		public UIPanel Rune_material_scroll_view;
		public UIEndlessList itemsEndless;
		public UIGrid rowGrid;
		public UIMultiEndlessList multiEndlessList;
		public GameObject rewardItem;
		/// <summary>
		/// True from the start of RefreshItems until its fade-in tween finishes; ProcessData sets
		/// it back to false.
		/// </summary>
		private bool isCreateItems;
		/// <summary>
		/// Set by RequestData when a recycled eidolon is in the dark cave team, and reset by
		/// SuccessRequest, which then rebuilds that team.
		/// </summary>
		private bool isRestDarkCaveTeam;

		public JsonValue mRuneRewardJson  = new JsonValue();
		/// <summary>
		/// Array of [low, high, factor] entries from eidolonRebornRuneReduceInfo, scanned by
		/// CountRuneMat with exclusive bounds.
		/// </summary>
		public JsonValue mRuneReduceInfo  = new JsonValue();
		/// <summary>
		/// Ids being previewed, in the order their icons are shown; Init and ClearEidolonObj clear
		/// it.
		/// </summary>
		public List<int> selectEidolons   = new List<int>();

		/// <summary>
		/// Five slots set in the inspector; each one must be assigned, since Awake and ProcessData
		/// call Refresh on all of them.
		/// </summary>
		public EidolonIconCtroller[] icons = new EidolonIconCtroller[5];

		/// <summary>
		/// Refund items per eidolon id. Each list holds at most one entry per item type, because
		/// additions go through AddItem. An id gets an entry only once some Count* method adds an
		/// item for it.
		/// </summary>
		public Dictionary<int, List<KnapsackItem>> eidolonRewards = new Dictionary<int, List<KnapsackItem>>();
		/// <summary>
		/// Flat list that ProcessData rebuilds from eidolonRewards for the selected ids;
		/// RefreshItems sorts it and OnInitItem reads it.
		/// </summary>
		public List<KnapsackItem> items = new List<KnapsackItem>();
		/// <summary>
		/// Static, so it outlives a panel and is shared by all instances; Create(string) sets it
		/// before the panel shows, and OnDestroy puts it back to the eidolon tab.
		/// </summary>
		public static int mTabState     = EquipmentRecycleController.TAB_STATE_EIDOLON;
		/// <summary>
		/// Maps each exp item type to the exp one such item holds, filled from eidolonExpTypeInfo.
		/// </summary>
		public Dictionary<int, int> mExpData    = new Dictionary<int, int>();

		public void Awake()
		{
			// Both sub-controllers are fetched here, so Create(string) and the artifact tab
			// handlers rely on Awake having already run. The equipment controller gets
			// ClearEidolonObj as a callback, so it can empty this panel's selection.
			mEquipRecycleCtr        = BaseBehavior.GetControllerObj<EquipmentRecycleController>( equipment_obj );
			mArtifactReCtr          = BaseBehavior.GetControllerObj < ArtifactRebirthController >( artifact_tab_obj );
			mEquipRecycleCtr.clearEidolonObj = ClearEidolonObj;

			mBaseSprite.SetActive( false );
			mRuneSprite.SetActive( false );
			RefreshLab();

			UIEventListener.Get( mExplainBtn ).onClick          = OnExplain;
			UIEventListener.Get( mSelectEidolonBtn ).onClick    = OnSelectEidolon;
			UIEventListener.Get( mRebirthBtn ).onClick          = OnRebirthBtn;
			UIEventListener.Get( mEidolonTab ).onClick          = OnClickEidolonTab;
			UIEventListener.Get( mArtifactTab ).onClick         = OnClickArtifactTab;
			UIEventListener.Get( mEidolonRecycleTab ).onClick   = OnClickEidolonRecycleTab;
			UIEventListener.Get( mArtifactRecycleTab ).onClick  = OnClickArtifactRecycleTab;

			// int.Parse throws if a key is missing or not numeric, which stops Awake before the
			// cost label and icons below are set up.
			mNormalCost       = int.Parse( GlobalConfig.GetInstance().GetGameValueByKey( "eidolonRebornCostMoney" ) );
			mPerfectCost      = int.Parse( GlobalConfig.GetInstance().GetGameValueByKey( "eidolonPerfectRebornCostMoney" ) );
			mCoinDeratingRate = int.Parse( GlobalConfig.GetInstance().GetGameValueByKey( "eidolonRebornCoinReduceRate" ) );
			mRuneReduceInfo   = JsonUtility.ToObjectFromJS( GlobalConfig.GetInstance().GetGameValueByKey( "eidolonRebornRuneReduceInfo" ) );
			JsonValue tmpValue = JsonUtility.ToObjectFromJS(GlobalConfig.GetInstance().GetGameValueByKey("eidolonExpTypeInfo"));
			// If the config repeats a type, the later exp value overwrites the earlier one.
			for (int i = 0; i < tmpValue.GetLength(); i++)
			{
				mExpData[tmpValue.Get(i).Get("type").GetInt()] = tmpValue.Get(i).Get("exp").GetInt();
			}
			mExpKeys = new int[mExpData.Count];
			mExpData.Keys.CopyTo(mExpKeys, 0);
			// Bubble sort of the keys by descending exp value. For example, exp values {A:10,
			// B:1000, C:100} give the key order B, C, A.
			for(int i = 0; i < mExpKeys.Length; i++)
			{
				for(int j = 0; j < mExpKeys.Length-1; j++)
				{
					if(mExpData[mExpKeys[j]] < mExpData[mExpKeys[j+1]])
					{
						int temp = mExpKeys[j+1];
						mExpKeys[j+1] = mExpKeys[j];
						mExpKeys[j] = temp;
					}
				}
			}

			// Nothing is selected yet, so the cost is hidden and the empty-list tip is shown; the
			// tip controller is created once and reused after that.
			mCostObj.SetActive( false );
			if( selectEidolons.Count == 0 )
			{
				if ( mNoneTipCtr != null )
				{
					mNoneTipCtr.ShowTip();
				}
				else
				{
					mNoneTipCtr = ListIsNullTipControl.Create( LanguageManager.GetInstance().GetText( "none_tip_lab" ),runeContentDragCollider,true);
				}
			}

			// Every slot starts empty; clicking any slot opens the selection window through
			// SelectEidolon.
			for ( int i = 0 ; i < icons.Length ; ++i )
			{
				icons[i].Refresh( 0, 0, false );
				icons[i].clickIconDel = SelectEidolon;
			}
		}

		public void OnClickArtifactRecycleTab( GameObject go )
		{
			// Always clears, even when this tab is already active, before handing over to the
			// artifact controller.
			mTabState = EquipmentRecycleController.TAB_STATE_ARTIFACT_RECYCLE;
			ClearEidolonObj();
			mArtifactReCtr.Init();
		}

		public void OnClickEidolonRecycleTab( GameObject go )
		{
			// Clears only when coming from another tab, so clicking the active tab again keeps the
			// current selection.
			if(mTabState != EquipmentRecycleController.TAB_STATE_EIDOLON_RECYCLE)
			{
				ClearEidolonObj();
			}

			mTabState = EquipmentRecycleController.TAB_STATE_EIDOLON_RECYCLE;
			// The same button serves both eidolon tabs; its text is swapped here and in
			// OnClickEidolonTab.
			mRebirthBtnLab.label.text = LanguageManager.GetInstance().GetText("confirm_recycle_equipment_lab");

			eidolon_tab_obj.SetActive( true );
			descLab.text = LanguageManager.GetInstance().GetText("eidolon_recycle_desc");

			if( selectEidolons.Count == 0 )
			{
				if ( mNoneTipCtr != null )
				{
					mNoneTipCtr.ShowTip();
				}
				else
				{
					mNoneTipCtr = ListIsNullTipControl.Create( LanguageManager.GetInstance().GetText("none_tip_lab"), runeContentDragCollider, true );
				}
			}
		}

		public void ClearEidolonObj()
		{
			// The data is emptied first, so the ProcessData call below draws an empty list, shows
			// the empty tip and hides the cost. ProcessData turns mBaseSprite back on, so only
			// mRuneSprite stays hidden afterwards.
			mBaseSprite.SetActive( false );
			mRuneSprite.SetActive( false );
			eidolonRewards.Clear();
			mTalentNum = 0;

			selectEidolons.Clear();
			items.Clear();
			ProcessData();

			// Hidden last; the tab handlers and Wait turn it back on.
			eidolon_tab_obj.SetActive( false );
		}
		public static EidolonRebirthController Create( string equipId )
		{
			GameObject obj = AssetBundleLoad.Instance.CreateGameObject( EIDOLON_REBIRTH_PATH );
			EidolonRebirthController cnt = obj.GetComponent<EidolonRebirthController>();
			// If the id belongs to a known hero the panel opens in the equipment state, otherwise
			// in the medal state.
			if( HeroManager.GetInstance().GetHeroInfoById( equipId ) != null )
			{
				mTabState = EquipmentRecycleController.TAB_STATE_EQUIP;
			}
			else
			{
				mTabState = EquipmentRecycleController.TAB_STATE_MEDAL;
			}
			cnt.mEquipObj.SetActive( true );
			cnt.mEquipRecycleCtr.SelectOne( equipId );
			return cnt;
		}

		/// <summary>
		/// Opens the panel with one eidolon already selected and its refund previewed.
		/// </summary>
		public static EidolonRebirthController Create( int eidolon, PromoteController parentcontroller )
		{
			GameObject obj = AssetBundleLoad.Instance.CreateGameObject( EIDOLON_REBIRTH_PATH );
			EidolonRebirthController cnt = obj.GetComponent<EidolonRebirthController>();
			cnt.Init( eidolon );
			cnt.mParentController = parentcontroller;
			return cnt;
		}

		public void Init( int eidolonId )
		{
			// The cost shows by default; the recycle branch below hides it again, since recycling
			// goes to a plain confirm with no payment.
			mCostObj.SetActive( true );

			// The selection is replaced by this single id, but eidolonRewards is not cleared, so
			// the Count* calls add into any entry the id already has.
			selectEidolons.Clear();
			selectEidolons.Add( eidolonId );

			for (int i = 0; i < selectEidolons.Count; ++i)
			{
				EidolonInfo eidolonInfo = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID( selectEidolons[i] );
				CountExpMaterial( eidolonInfo );
				CountAwakeMaterial( eidolonInfo );
				CountAdvMaterial( eidolonInfo );
				CountRuneMat( eidolonInfo );
				CountTalentMaterial( eidolonInfo );
				// Recycling also refunds the eidolon's own cost item, which CountSellItem converts
				// to currency when that item has a price.
				if( mTabState == EquipmentRecycleController.TAB_STATE_EIDOLON_RECYCLE )
				{
					mCostObj.SetActive( false );
					CountSellItem( eidolonInfo );
				}
			}
			ProcessData();
		}

		public void RefreshAll()
		{
			// Runs after the selection changes. Only ids without an eidolonRewards entry are
			// counted, so ids counted earlier are not added twice. An id whose counts produced
			// nothing has no entry and is counted again on each call.
			for (int i = 0; i < selectEidolons.Count; ++i)
			{
				EidolonInfo eidolonInfo = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID( selectEidolons[i] );
				if( !eidolonRewards.ContainsKey( eidolonInfo.GetEidolonID() ) )
				{
					CountExpMaterial( eidolonInfo );
					CountAwakeMaterial( eidolonInfo );
					CountAdvMaterial( eidolonInfo );
					CountRuneMat( eidolonInfo );
					CountTalentMaterial( eidolonInfo );
					if(mTabState == EquipmentRecycleController.TAB_STATE_EIDOLON_RECYCLE)
					{
						mCostObj.SetActive( false );
						CountSellItem( eidolonInfo );
					}
				}
			}
			ProcessData();
		}

		public void CountSellItem( EidolonInfo eidolonInfo )
		{
			// Adds the eidolon's first cost item. When that item type has a price config, the item
			// is swapped for currency worth price times quantity. AddItem merges by type first, so
			// the whole merged stack is converted: with 2 already counted, a cost of 3 and a price
			// of 50, the list ends with 250 of the currency and none of the item.
			EidolonConfig eidolonConfig = EidolonManager.GetInstance().GetEidolonConfig( eidolonInfo.GetEidolonID() );
			if(eidolonConfig != null)
			{
				if( eidolonRewards.ContainsKey( eidolonInfo.GetEidolonID() ) )
				{
					AddItem( eidolonRewards[eidolonInfo.GetEidolonID()], eidolonConfig.costInfo[ 0 ] );
				}
				else
				{
					eidolonRewards.Add( eidolonInfo.GetEidolonID(),new List<KnapsackItem>() );
					AddItem( eidolonRewards[ eidolonInfo.GetEidolonID() ], eidolonConfig.costInfo[ 0 ] );
				}

				ItemPriceConfig priceConfig = WarehouseManager.GetInstance().GetItemPriceConfig(eidolonConfig.costInfo[ 0 ].GetItemType());
				if(priceConfig != null)
				{
					if( eidolonRewards.ContainsKey( eidolonInfo.GetEidolonID() ) )
					{
						KnapsackItem findItem = eidolonRewards[eidolonInfo.GetEidolonID()].Find(g => (g.GetItemType() == eidolonConfig.costInfo[ 0 ].GetItemType()));
						if (findItem != null)
						{
							AddItem( eidolonRewards[eidolonInfo.GetEidolonID()], KnapsackItem.Create(priceConfig.GetCurrencyType(), priceConfig.GetPrice() * findItem.GetOffset(), 0));
							eidolonRewards[eidolonInfo.GetEidolonID()].Remove(findItem);
						}
					}
					else
					{
						eidolonRewards.Add( eidolonInfo.GetEidolonID(),new List<KnapsackItem>() );
						KnapsackItem findItem = eidolonRewards[eidolonInfo.GetEidolonID()].Find(g => (g.GetItemType() == eidolonConfig.costInfo[ 0 ].GetItemType()));
						if (findItem != null)
						{
							AddItem( eidolonRewards[eidolonInfo.GetEidolonID()], KnapsackItem.Create(priceConfig.GetCurrencyType(), priceConfig.GetPrice() * findItem.GetOffset(), 0));
							eidolonRewards[eidolonInfo.GetEidolonID()].Remove(findItem);
						}
					}
				}
			}
		}

		public void RefreshLab()
		{
			mSelectOklab.Refresh();
			mSelectEidolonBtnLab.Refresh();
			mRebirthBtnLab.Refresh();
			mRebirthMatTitleLab.Refresh();
			mRuneMatLab.Refresh();
		}

		public void OnSelectEidolon( GameObject go )
		{
			EidolonRebirthSelectControl.Create( this );
		}

		/// <summary>
		/// Raises the rebirth button event.
		/// </summary>
		/// <param name="go">Go.</param>
		public void OnRebirthBtn( GameObject go )
		{
			// An empty selection stops here with a tip.
			if(selectEidolons.Count == 0)
			{
				WeakTipController.Create( LanguageManager.GetInstance().GetText( "eidolon_rebirth_select_tip" ) ,true );
				return;
			}
			// The stack of item type 1002 is checked against the rebirth cost. Its count is read
			// before the tab branch, so GetItem must return an item even on the recycle tab.
			KnapsackItem diamondItem = KnapsackManager.GetInstance().GetPack().GetItem(1002);
			int lastDiamond = diamondItem.GetNum();
			string tipValue = string.Empty;
			if(mTabState == EquipmentRecycleController.TAB_STATE_EIDOLON)
			{
				tipValue = LanguageManager.GetInstance().GetText( "rebirth_cost_tip_lab" );
			}
			else if(mTabState == EquipmentRecycleController.TAB_STATE_EIDOLON_RECYCLE)
			{
				// Recycling skips the cost check and asks for a plain yes/no confirmation.
				tipValue = LanguageManager.GetInstance().GetText( "recycle_cost_tip_lab" );
				ConfirmDlg.CreateConfirm(ConfirmRebirth, null,tipValue, LanguageManager.GetInstance().GetText("p_r_title_bar_label"), LanguageManager.GetInstance().GetText("yn_yes_btn_label"), LanguageManager.GetInstance().GetText("yn_no_btn_label"));
				return;
			}
			// Any tab other than the two eidolon tabs also reaches this point, with an empty tip
			// text. The cost is mPerfectCost per eidolon: at 200 each, three selected ids cost
			// 600, and a stack of 599 shows the not-enough tip.
			int costDiamond = 0;
			costDiamond = mPerfectCost * selectEidolons.Count;

			if( lastDiamond < costDiamond )
			{
				WeakTipController.Create(GlobalConfig.GetKnapsackNotEnoughTip(diamondItem.GetItemType(), true), true);
				return;
			}
			// On accept, the cost dialog calls ConfirmRebirth, which sends the request.
			CostDialogController.Create(tipValue, costDiamond, ConfirmRebirth, 1002).SetAutoClose(true);
		}

		public void ConfirmRebirth(GameObject go)
		{
			RequestData();
		}

		public void SelectEidolon()
		{
			// OnSelectEidolon does not read its argument, so null is passed.
			OnSelectEidolon( null );
		}

		public void ProcessData()
		{
			// Rebuilds the whole preview from selectEidolons and eidolonRewards; each call starts
			// a new RefreshItems coroutine.
			isCreateItems = false;
			BJUtility.PurgeChildren( mBaseMatGrid , false);
			BJUtility.PurgeChildren( mRuneMatGrid , false);
			mRuneMatGrid.GetComponent<UIGrid>().Reposition();
			mBaseMatGrid.GetComponent<UIGrid>().Reposition();

			mCostValLab.text = mPerfectCost.ToString();

			// Only the first icons.Length (five) selected ids get an icon; any ids beyond that
			// still count toward items and the cost.
			for ( int i = 0 ; i < icons.Length ; ++i )
			{
				if ( i < selectEidolons.Count )
				{
					icons[i].Refresh( selectEidolons[i] );
					icons[i].clickIconDel = SelectEidolon;
				}
				else
				{
					icons[i].Refresh( 0, 0, false );
					icons[i].clickIconDel = SelectEidolon;
				}
			}

			// items is rebuilt from scratch, so deselected ids drop out;
			// EquipmentRecycleRewardInfo.AddReward adds each selected id's list into it.
			items.Clear();
			for (int i = 0; i < selectEidolons.Count; ++i)
			{
				// A hero with no counted materials has no eidolonRewards entry and gives nothing back.
				if ( eidolonRewards.ContainsKey( selectEidolons[i] ) )
					EquipmentRecycleRewardInfo.AddReward( items, eidolonRewards[ selectEidolons[i] ] );
			}

			if( selectEidolons.Count == 0 )
			{
				if ( mNoneTipCtr != null )
				{
					mNoneTipCtr.ShowTip();
				}
				else
				{
					mNoneTipCtr = ListIsNullTipControl.Create( LanguageManager.GetInstance().GetText("none_tip_lab"),runeContentDragCollider,true );
				}
				// With nothing selected, the cost is hidden on every tab.
				mCostObj.SetActive(false);
			}
			else
			{
				if ( mNoneTipCtr != null )
				{
					mNoneTipCtr.HintTip();
				}

				// The cost object only shows on the rebirth tab, though its label is kept current
				// on every tab.
				if(mTabState == EquipmentRecycleController.TAB_STATE_EIDOLON)
				{
					mCostObj.SetActive(true);
				}
				mCostValLab.text = ( mPerfectCost * selectEidolons.Count ).ToString();
			}

			mBaseSprite.SetActive( true );
			StartCoroutine(RefreshItems());
		}

		public void OnClickEidolonTab( GameObject go )
		{
			
			// As on the recycle tab, the selection survives a click on the tab that is already
			// active.
			if(mTabState != EquipmentRecycleController.TAB_STATE_EIDOLON)
			{
				ClearEidolonObj();
			}
			mTabState = EquipmentRecycleController.TAB_STATE_EIDOLON;
			mRebirthBtnLab.label.text = LanguageManager.GetInstance().GetText("rebirth_btn_label");
			descLab.text = LanguageManager.GetInstance().GetText("eidolon_rebirth_desc");
			eidolon_tab_obj.SetActive( true );

			if(selectEidolons.Count == 0)
			{
				if ( mNoneTipCtr != null )
				{
					mNoneTipCtr.ShowTip();
				}
				else
				{
					mNoneTipCtr = ListIsNullTipControl.Create( LanguageManager.GetInstance().GetText("none_tip_lab"), runeContentDragCollider, true );
				}
			}
		}

		public void OnClickArtifactTab( GameObject go )
		{
			// Same flow as OnClickArtifactRecycleTab, but with the artifact rebirth state.
			mTabState = EquipmentRecycleController.TAB_STATE_ARTIFACT;
			ClearEidolonObj();
			mArtifactReCtr.Init();
		}

		public void OnExplain( GameObject go )
		{
			string title;
			string desc;
			// Picks the explain texts by the shared tab state. Equipment rebirth and equipment
			// recycle share one text, and any unlisted state falls back to the eidolon rebirth
			// text.
			switch(mTabState)
			{
			case EquipmentRecycleController.TAB_STATE_EIDOLON:
				title = LanguageManager.GetInstance().GetText("rebirth_explain_title");
				desc = LanguageManager.GetInstance().GetText("rebirth_explain_desc");
				break;
			case EquipmentRecycleController.TAB_STATE_EQUIP:
			case EquipmentRecycleController.TAB_STATE_EQUIP_RECYCLE:
				title = LanguageManager.GetInstance().GetText("equip_reborn_explain_title");
				desc = LanguageManager.GetInstance().GetText("equip_reborn_explain_desc");
				break;
			case EquipmentRecycleController.TAB_STATE_MEDAL:
				title = LanguageManager.GetInstance().GetText("medal_reborn_explain_title");
				desc = LanguageManager.GetInstance().GetText("medal_reborn_explain_desc");
				break;
			case EquipmentRecycleController.TAB_STATE_FASHION:
				title = LanguageManager.GetInstance().GetText("fashion_reborn_explain_title");
				desc = LanguageManager.GetInstance().GetText("fashion_reborn_explain_desc");
				break;
			case EquipmentRecycleController.TAB_STATE_ARTIFACT:
				title = LanguageManager.GetInstance().GetText("artifact_reborn_explain_title");
				desc = LanguageManager.GetInstance().GetText("artifact_reborn_explain_desc");
				break;
			case EquipmentRecycleController.TAB_STATE_EIDOLON_RECYCLE:
				title = LanguageManager.GetInstance().GetText("eidolon_recycle_explain_title");
				desc = LanguageManager.GetInstance().GetText("eidolon_recycle_explain_desc");
				break;
			case EquipmentRecycleController.TAB_STATE_ARTIFACT_RECYCLE:
				title = LanguageManager.GetInstance().GetText("artifact_recycle_explain_title");
				desc = LanguageManager.GetInstance().GetText("artifact_recycle_explain_desc");
				break;
			default:
				title = LanguageManager.GetInstance().GetText("rebirth_explain_title");
				desc = LanguageManager.GetInstance().GetText("rebirth_explain_desc");
				break;
			}
			ArenaExplainController.Create(title, desc);
		}

		public void RequestData()
		{
			// Rebirth is sent under code 21117; the recycle branch below switches to 21126 once
			// its checks pass.
			short sendCode = 21117;

			JsonValue eidolonIds = JsonValue.Array();
			if(mTabState == EquipmentRecycleController.TAB_STATE_EIDOLON_RECYCLE)
			{
				// Recycling is refused while the player owns three or fewer eidolons in total,
				// however many are selected.
				if(EidolonManager.GetInstance().GetEidolonInfoMap().Count <= 3)
				{
					WeakTipController.Create(LanguageManager.GetInstance().GetText("eidolon_recycle_count_tip"), true);
					return;
				}
				List<int> grappleEidolonList = new List<int>();
				// The grapple attack teams are read only once the condition of navigation config
				// 10053 is met; otherwise no eidolon counts as being in a grapple team. Slots
				// holding 0 or less are skipped.
				NavigationStepData stepData = NavigationDataManager.instance.GetNavPathConfig(10053);
				if(stepData != null && GuideCondition.IsFulfil(stepData.conditionConfig))
				{
					JsonValue attackTeam = EidolonGrappleManager.GetInstance().GetGrappleInfo().GetAttackTeam();
					for(int m = 0; m < attackTeam.GetLength(); m++)
					{
						JsonValue team = attackTeam.Get(m);
						for (int i = 0; i < team.GetLength(); i++)
						{
							if (team.Get(i).GetInt() > 0)
							{
								grappleEidolonList.Add(team.Get(i).GetInt());
							}
						}
					}
				}
				// The first selected id found in a grapple team, or in rob team 0 while GetIsRobGo
				// is true, aborts the whole request. An id found in the dark cave team does not
				// block the request; it only flags that team to be rebuilt when the reply arrives.
				for(int i = 0;i < selectEidolons.Count;i++)
				{
					if(grappleEidolonList.Contains(selectEidolons[i]))
					{
						WeakTipController.Create(LanguageManager.GetInstance().GetText("rebirth_on_grapple_team_tip"), true);
						return;
					}
					else if(RobManager.GetInstance().GetIsRobGo() && EmbattleManager.GetInstance().GetEmbattleInfo().GetRobTeamByIndex(0).Contains(selectEidolons[i]))
					{
						WeakTipController.Create(LanguageManager.GetInstance().GetText("rebirth_on_rob_team_tip"), true);
						return;
					}
					else
					{
						foreach(int e in DarkCaveManager.GetInstance().GetMyTeam())
						{
							if(e == selectEidolons[i])
							{
								isRestDarkCaveTeam = true;
								break;
							}
						}
					}
				}
				sendCode = 21126;
			}
			// The ids are sent in selection order together with the player's gpId; isPerfectReborn
			// is always 1 here.
			for (int i = 0; i < selectEidolons.Count; i++)
			{
				eidolonIds.Add( selectEidolons[ i ] );
			}
			SocketNetCommand command = new SocketNetCommand(sendCode, SuccessRequest, Faill);
			string GpId = PlayerInfo.GetInstance().GetGpId();
			command.AddField("gpId", GpId);
			command.AddField( "eidolonIds", eidolonIds );
			command.AddField("isPerfectReborn", 1);
			SocketManager.GetInstance().Send(command);
		}
		/// <summary>
		/// Two specific status codes in sc get their own tips; any other code shows the generic
		/// failure tip.
		/// </summary>
		public void Faill(JsonValue json)
		{
			if(json.Get("sc").GetInt() == 1328)
			{
			WeakTipController.Create(LanguageManager.GetInstance().GetText("rebirth_on_g_b"), true);
			}
			else if(json.Get("sc").GetInt() == 1323)
			{
				WeakTipController.Create(LanguageManager.GetInstance().GetText("rebirth_on_team_tip"), true);
			}
			else
			{
				WeakTipController.Create(LanguageManager.GetInstance().GetText("reborn_faill_tip"), true);
			}
		}
		public void SuccessRequest(JsonValue json)
		{
			// Each returned eidolon is handled by tab: rebirth replaces its local data with the
			// reply, and recycle strips its gear and deletes it. Each id is then broadcast so the
			// handbook panel refreshes.
			JsonValue eidolons = json.Get("eidolons");
			for(int i=0;i<eidolons.GetLength();i++)
			{
				int eidolonId = eidolons.Get(i).Get("eidolonId").GetInt();
				// Switching the effect off and on replays it. Awake data is refreshed from the
				// reply only inside this check, so the refresh is skipped when no effect object is
				// assigned.
				if(mEidolonRebirthPanelChongshengEffect != null)
				{
					mEidolonRebirthPanelChongshengEffect.SetActive(false);
					mEidolonRebirthPanelChongshengEffect.SetActive(true);
					// 刷新
					AwakeInfo awakeInfo = new AwakeInfo (eidolons.Get (i));
					AwakeManager.GetInstance().RefreshLocalAwakeDic(awakeInfo, eidolonId);
				}
				if(mTabState == EquipmentRecycleController.TAB_STATE_EIDOLON)
				{
					// AddEidolonInfo receives the eidolon state built from the reply.
					EidolonInfo info = new EidolonInfo();
					info.Init(eidolons.Get(i));
					EidolonManager.GetInstance().AddEidolonInfo(info);
					// Collects every other eidolon linked to this one through fate entries,
					// leaving out this eidolon and duplicates.
					List<EidolonFateInfo> tempData = EidolonManager.GetInstance().GetEidolonFateListByEidolonIdForDoubleDir(info.GetEidolonID());
					List<int> fateList = new List<int>();
					foreach (EidolonFateInfo e in tempData)
					{
						int tempEID = e.GetEidolonID();
						if (!fateList.Contains(tempEID) && tempEID != info.GetEidolonID())
						{
							fateList.Add(tempEID);
						}
						List<int> tempList = e.GetTEidolonIdArray();
						foreach (int tid in tempList)
						{
							if (!fateList.Contains(tid) && tid != info.GetEidolonID())
							{
								fateList.Add(tid);
							}
						}
						//添加技能解除的相应英雄，到EidolonHandBook界面
						foreach (int v in fateList)
						{
							// This loop sits inside the loop over fate entries, so ids from
							// earlier entries are broadcast again for each later entry: entries
							// giving 7 then 9 broadcast 7, then 7 and 9.
							EventNotificationCenter.GetInstance().Broadcast<int>("back_refresh_eidolonhandbook_panel",v);
						}
					}
				}
				else if(mTabState == EquipmentRecycleController.TAB_STATE_EIDOLON_RECYCLE)
				{
					//英雄重生时，先把穿戴在该英雄身上的所有神器、装备、时装卸下来，然后删除英雄
					List<HeroEquipmentInfo> tmpHeroEquipmentInfoList = new List<HeroEquipmentInfo>(HeroManager.GetInstance().GetEquipmentInfoById(eidolonId).Values);
					// The values were copied into a new list, so unequipping cannot change the
					// collection this loop enumerates.
					foreach(HeroEquipmentInfo equipInfo in tmpHeroEquipmentInfoList)
					{
						if(equipInfo != null)
							HeroManager.GetInstance().GetOffSuitEquipment(equipInfo, eidolonId);
					}

					// Medals are copied and taken off in the same way.
					List<MedalInfo> tmpMedalInfoList = new List<MedalInfo>(MedalManager.GetInstance().GetRoleMedalDataByEidolonID(eidolonId).Values);
					foreach(MedalInfo medalInfo in tmpMedalInfoList)
					{
						if(medalInfo != null)
							MedalManager.GetInstance().GetOffByTo(medalInfo, eidolonId);
					}

					// An assisting artifact link is cleared on both sides: the eidolon's artifact
					// uid and the artifact's eidolon id.
					string tmpArtifactUid = EidolonManager.GetInstance().GetAssistArtifactUid(eidolonId);
					if(!string.IsNullOrEmpty(tmpArtifactUid))
					{
						EidolonManager.GetInstance().SetAssistId(eidolonId, string.Empty);//把英雄身上的穿戴id置为空
						EidolonManager.GetInstance().SetAssistId(tmpArtifactUid, 0);
					}

					// The eidolon is removed last, after all its gear has been detached from the
					// id.
					EidolonManager.GetInstance().RemoveEidolon(eidolonId);
				}
				EventNotificationCenter.GetInstance().Broadcast<int>("back_refresh_eidolonhandbook_panel",eidolonId);
			}
			// The dark cave team is rebuilt from the current attack team, and the flag is cleared
			// so later replies skip this step.
			if(isRestDarkCaveTeam)
			{
				isRestDarkCaveTeam = false;
				int[] tmpDarkCaveTeamArray = EmbattleManager.GetInstance().GetEmbattleInfo().GetCurrentAttackTeam().ToArray();
				DarkCaveManager.GetInstance().SetMyTeam(tmpDarkCaveTeamArray);
			}

			// The mask stays on until Wait ends 1.6 seconds later; that coroutine runs on
			// GameManager, not on this component.
			mMaskObj.SetActive( true );
			GameManager.GetInstance().StartCoroutine(Wait());

			// Currency changes in the reply are applied right away, before Wait clears the
			// preview.
			RewardManager.GetInstance().ProcessCurrency(json, false, false);
			EventNotificationCenter.GetInstance().Broadcast("eidolon_info_refresh");
		}

		public void OnDestroy()
		{
			// Puts the shared static state back, so the next panel opens on the eidolon rebirth
			// tab unless Create(string) sets another state.
			mTabState = EquipmentRecycleController.TAB_STATE_EIDOLON;
		}
		IEnumerator Wait()
		{
			// After 1.6 seconds the preview is emptied, and the tab is shown again because
			// ClearEidolonObj hides it.
			yield return new WaitForSeconds( 1.6f );
			ClearEidolonObj();
			eidolon_tab_obj.SetActive( true );
			// One frame later the success panel opens, with true for every tab except eidolon
			// recycle, and the mask is lifted.
			yield return 0;
			EidolonRebirthSuccessPanCtr.Creat(mTabState != EquipmentRecycleController.TAB_STATE_EIDOLON_RECYCLE);
			mMaskObj.SetActive( false );
		}

		IEnumerator RefreshItems()
		{
			// Alpha 0 hides the list while it is rebuilt, and the yield lets one frame pass first.
			isCreateItems = true;
			Rune_material_scroll_view.alpha = 0;
			yield return 0;
			// Bubble sort: items whose type has no price config sink to the end, and priced items
			// are ordered by descending quality. For example, [unpriced, q2, q5] becomes [q2, q5,
			// unpriced] after the first pass and [q5, q2, unpriced] after the second.
			for(int i = 0; i < items.Count; i++)
			{
				for(int j = 0; j < items.Count -1 - i; j++)
				{
					ItemPriceConfig itemPriceConfig1 = WarehouseManager.GetInstance().GetItemPriceConfig(items[j].GetItemType());
					KnapsackItem tmp;
					if(itemPriceConfig1 == null)
					{
						tmp = items[j];
						items[j] = items[j+1];
						items[j+1] = tmp;
						continue;
					}
					ItemPriceConfig itemPriceConfig2 = WarehouseManager.GetInstance().GetItemPriceConfig(items[j+1].GetItemType());
					if(itemPriceConfig2 == null)
					{
						continue;
					}
					if(itemPriceConfig1.GetQuality() < itemPriceConfig2.GetQuality())
					{
						tmp = items[j];
						items[j] = items[j+1];
						items[j+1] = tmp;
					}
				}
			}
			// The endless list shows five items per row and is built once; later calls only update
			// its count and redraw it.
			if(multiEndlessList == null)
			{
				multiEndlessList = new UIMultiEndlessList(itemsEndless, rowGrid, 5);
			}
			if(!multiEndlessList.isInited)
			{
				multiEndlessList.Init(OnInitItem, items.Count, rewardItem);
			}
			else
			{
				multiEndlessList.RefreshTotalCount(items.Count);
				multiEndlessList.Refresh();
			}
			// The tween removes itself when done, so the next call adds a fresh one through
			// AddComponentIfNull.
			TweenAlpha tween = BJUtility.AddComponentIfNull<TweenAlpha>(Rune_material_scroll_view.gameObject);
			tween.from = 0;
			tween.to = 1;
			tween.duration = 1f;
			tween.onFinished = new List<EventDelegate> { new EventDelegate(delegate{
				isCreateItems = false;
				Destroy(tween);
			}) };
			tween.PlayForward();
		}
		void OnInitItem(GameObject itemObj, int realIndex)
		{
			RebirthRewardItemCtr controller = itemObj.GetComponent<RebirthRewardItemCtr>();
			// An index at or beyond items.Count gets an empty item of type 0.
			if(realIndex < items.Count)
			{
				controller.RefreshIcon(items[realIndex]);
			}
			else
			{
				controller.RefreshIcon(KnapsackItem.Create(0,0,0));
			}
		}

		IEnumerator Reposition()
		{
			// Waits 0.1 seconds before repositioning both grids, then two more frames before
			// repositioning the table.
			yield return new WaitForSeconds( 0.1f );
			mRuneMatGrid.GetComponent<UIGrid>().Reposition();
			mBaseMatGrid.GetComponent<UIGrid>().Reposition();
			yield return 0;
			yield return 0;
			mTable.Reposition();
		}
		public void CountExpMaterial( EidolonInfo eidolonInfo )
		{
			// Converts the eidolon's exp into exp items greedily, largest exp value first, using
			// mExpKeys. With values 1000 and 100 and 2350 exp, this gives 2 of the first with 350
			// left, then 3 of the second with 50 left, and the 50 yields nothing. Each exp value
			// in mExpData must be nonzero, or the division throws.
			int hasExp = eidolonInfo.GetExp();
			if( eidolonInfo.GetExp() > 0 && mExpKeys.Length > 0)
			{
				for(int i=0;i<mExpKeys.Length;i++)
				{
					if( hasExp / mExpData[mExpKeys[i]] > 0 )
					{
						int x = hasExp / mExpData[mExpKeys[i]];
						if(x != 0)
						{
							KnapsackItem item = KnapsackItem.Create( mExpKeys[i], x, 1 );
							if( eidolonRewards.ContainsKey( eidolonInfo.GetEidolonID() ) )
							{
								AddItem( eidolonRewards[eidolonInfo.GetEidolonID()],item );
							}
							else
							{
								eidolonRewards.Add( eidolonInfo.GetEidolonID(),new List<KnapsackItem>{ item } );
							}
						}
						hasExp = hasExp%mExpData[mExpKeys[i]];
					}
				}
			}
		}

		/// <summary>
		/// Merges an item into a list by item type. A new type is added as a copy, so the config
		/// item passed in is never changed by later merges. An existing type only has its offset
		/// increased; num comes from the first item of that type and is not summed.
		/// </summary>
		public void AddItem(List<KnapsackItem> itemList, KnapsackItem item)
		{
			KnapsackItem find = itemList.Find(g => (g.GetItemType() == item.GetItemType()));
			if(find == null)
			{
				itemList.Add( KnapsackItem.Create( item.GetItemType(), item.GetOffset(), item.GetNum() ) );
			}
			else
			{
				find.offset += item.offset;
			}
		}

		public void CountAdvMaterial( EidolonInfo eidolonInfo )
		{
			// Looked up by indexer, so an id missing from the eidolon map throws
			// KeyNotFoundException.
			EidolonConfig eidolonConfig = EidolonManager.GetInstance().GetEidolonMap()[eidolonInfo.GetEidolonID()];
			const int MIN_STAR = 1;
			int maxStar = eidolonInfo.GetStar();
			int maxStep = eidolonInfo.GetStep();
			// Refunds the star-up cost of each star above 1: a 4-star eidolon with id 12 adds the
			// costs of keys 12_2, 12_3 and 12_4. A missing key adds nothing.
			for( int i = MIN_STAR; i < maxStar ; ++i )
			{
				string key = eidolonInfo.GetEidolonID() + "_" + ( i + 1 );
				EidolonAdvanceStarConfig eidolonAdvanceStarConfig = EidolonManager.GetInstance().GetEidolonAdvanceStarConfig( key );
				if( eidolonAdvanceStarConfig != null )
				{
					foreach (var item in eidolonAdvanceStarConfig.GetCostInfo())
					{
					if(eidolonRewards.ContainsKey(eidolonInfo.GetEidolonID()))
						{
							AddItem( eidolonRewards[ eidolonInfo.GetEidolonID() ], item );
						}
						else
						{
							eidolonRewards.Add( eidolonInfo.GetEidolonID(),new List<KnapsackItem>() );
							AddItem( eidolonRewards[ eidolonInfo.GetEidolonID() ], item );
						}
					}
				}
				eidolonAdvanceStarConfig = null;
			}
		}

		public void CountRuneMat( EidolonInfo eidolonInfo )
		{
			Dictionary<int, EidolonRuneInfo> rune = eidolonInfo.GetRuneInfo();

			foreach( EidolonRuneInfo eru in rune.Values )
			{
				int step = eru.GetId();

				// Each rune id packs a step and a level as step * 100 + level, so 305 gives step 3
				// and level 5.
				int maxStep = eru.GetId()/100; //阶数
				int id = step - (maxStep * 100);

				int factor = 1;
				for( int i = 0; i < mRuneReduceInfo.GetLength() ;i++ )
				{
					if( id > mRuneReduceInfo.Get(i).Get(0).GetInt() 
					   && id < mRuneReduceInfo.Get(i).Get(1).GetInt() )
					{
						factor = mRuneReduceInfo.Get(i).Get(2).GetInt();
						break;
					}
				}

				// Refunds levels 2 through the current level within the rune's step. For 305,
				// configs 302 to 305 each add their costCoin as item type 1001 plus their rune
				// costs, while a level-1 rune adds nothing. Each key must have a config, since its
				// fields are read without a null check.
				for(int i = maxStep * 100 + 1;i < step;i++)
				{
					EidolonRuneStepConfig eidolonRuneStepConfig = EidolonManager.GetInstance().GetEidolonRuneStepMapByKey(i + 1);
					if(eidolonRewards.ContainsKey(eidolonInfo.GetEidolonID()))
					{
						AddItem(eidolonRewards[eidolonInfo.GetEidolonID()], KnapsackItem.Create(1001, eidolonRuneStepConfig.costCoin, eidolonRuneStepConfig.costCoin));
					}
					else
					{
						eidolonRewards.Add(eidolonInfo.GetEidolonID(),new List<KnapsackItem>());
						AddItem(eidolonRewards[eidolonInfo.GetEidolonID()], KnapsackItem.Create(1001, eidolonRuneStepConfig.costCoin, eidolonRuneStepConfig.costCoin));
					}
					List<KnapsackItem> runCostInfo = eidolonRuneStepConfig.GetRunCostInfo();
					for(int m = 0; m < runCostInfo.Count; m++)
					{
						if(eidolonRewards.ContainsKey(eidolonInfo.GetEidolonID()))
						{
							AddItem(eidolonRewards[eidolonInfo.GetEidolonID()], runCostInfo[m]);
						}
						else
						{
							eidolonRewards.Add(eidolonInfo.GetEidolonID(),new List<KnapsackItem>());
							AddItem(eidolonRewards[eidolonInfo.GetEidolonID()], runCostInfo[m]);
						}
					}
				}
			}
		}

		public void CountTalentMaterial( EidolonInfo eidolonInfo )
		{
			// Refunds the cost of talent levels 1 through curLv for each gift. Only the first
			// entry of each level's cost list counts, so that list must be non-empty.
			foreach( EidolonGiftInfo egi in eidolonInfo.GetGiftInfo().Values )
			{
				int curLv = egi.GetCurTalentLv();
				int giftType = egi.GetGiftType();

				for(int i=0;i<curLv;i++)
				{
					EidolonGiftPropConfig eidolonGiftPropConfig;
					if( i == 0)
					{
						eidolonGiftPropConfig = EidolonManager.GetInstance().GetEidolonGiftPropMapByKey(giftType, 1);
					}
					else
					{
						eidolonGiftPropConfig = EidolonManager.GetInstance().GetEidolonGiftPropMapByKey(giftType, i+1);
					}
					if(eidolonGiftPropConfig != null)
					{
						if(eidolonGiftPropConfig.GetCostInfo()[0] != null)
						{
							if(eidolonRewards.ContainsKey(eidolonInfo.GetEidolonID()))
							{
								AddItem(eidolonRewards[eidolonInfo.GetEidolonID()], eidolonGiftPropConfig.GetCostInfo()[0]);
							}
							else
							{
								eidolonRewards.Add(eidolonInfo.GetEidolonID(),new List<KnapsackItem>());
								AddItem(eidolonRewards[eidolonInfo.GetEidolonID()], eidolonGiftPropConfig.GetCostInfo()[0]);
							}
						}
					}
				}
			}
		}

		public void CountAwakeMaterial( EidolonInfo eidolonInfo )
		{
			AwakeInfo awakeInfo = AwakeManager.GetInstance().GetCurItemDic( eidolonInfo.GetEidolonID() );// awakeId 属于 1开始，ids[]由 0 开始 


			// The awake info must exist for this id, since its levels are read without a null
			// check.
			int[] ids = new int[ 5 ];
			ids[ 0 ] = awakeInfo.GetAttackLevel();
			ids[ 1 ] = awakeInfo.GetArmoLevel();
			ids[ 2 ] = awakeInfo.GetHPLevel();
			ids[ 3 ] = awakeInfo.GetMagicAttackLevel();
			ids[ 4 ] = awakeInfo.GetMagicArmorLevel();
			
			// Each of the five attributes is refunded level by level from 1 to its current level,
			// as attribute number i + 1 because the config counts from 1. Attack level 3 looks up
			// (1, 1), (2, 1) and (3, 1). When a level has exactly two cost items both are added;
			// otherwise only the first is.
			for (int i = 0; i < 5; i++) {
				for (int j = 1; j <= ids [i]; j++) {
					AwakeConfig awakeConfig = AwakeManager.GetInstance().GetAwakeCostMoney(j, i + 1);
					if (awakeConfig != null) {
						List<KnapsackItem> jd = awakeConfig.GetCostJson();
						if (jd.Count == 2) {
							if (eidolonRewards.ContainsKey (eidolonInfo.GetEidolonID ())) {
								AddItem (eidolonRewards [eidolonInfo.GetEidolonID ()], jd [0]);
								AddItem (eidolonRewards [eidolonInfo.GetEidolonID ()], jd [1]);
							} else {
								eidolonRewards.Add (eidolonInfo.GetEidolonID (), new List<KnapsackItem> ());
								AddItem (eidolonRewards [eidolonInfo.GetEidolonID ()], jd [0]);
								AddItem (eidolonRewards [eidolonInfo.GetEidolonID ()], jd [1]);
							}
						} else {
							if (eidolonRewards.ContainsKey (eidolonInfo.GetEidolonID ())) {
								AddItem (eidolonRewards [eidolonInfo.GetEidolonID ()], jd [0]);
							} else {
								eidolonRewards.Add (eidolonInfo.GetEidolonID (), new List<KnapsackItem> ());
								AddItem (eidolonRewards [eidolonInfo.GetEidolonID ()], jd [0]);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns a type-to-count map into a JSON array of {type, num} objects, in the dictionary's
		/// key enumeration order.
		/// </summary>
		public JsonValue ToJson( Dictionary<int,int> list )
		{
			JsonValue json = JsonValue.Array ();
			int[] tmpKeys = new int[list.Keys.Count];
			list.Keys.CopyTo(tmpKeys, 0);
			
			for ( int i = 0 ; i < tmpKeys.Length ; ++i )
			{
				JsonValue j = new JsonValue ();
				j.Add ( "type" , tmpKeys [ i ] );
				j.Add ( "num" , list [ tmpKeys [ i ] ] );
				json.Add ( j );
			}
			return json;
		}

		public void Exit()
		{
			// Ends the panel through its root UIComponent.
			mRoot.End();
		}
	}
}
