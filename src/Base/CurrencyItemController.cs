/*
 * Drives one counter in a currency bar, made of an amount label, an icon with an effect prefab and
 * an add button. Create clones a template under a parent, and Init fills the clone through Refresh
 * and then wires the add button. Refresh can be called again later so the same object shows
 * another type, which is how CurrencyShowController reuses counters. RefeshNums rewrites only the
 * label for the stored type. A click on the add button reports the stored type through
 * actAddClick, which the owner assigns.
 */
using UnityEngine;
 
namespace Base
{
	public class CurrencyItemController
	{
		protected LSharpBehavior mBehavior;
		private const string EFFECT_PATH = "_itemICON_effect";
		protected UILabel mNumLabel;
		protected GameObject mAddBtn;
		protected UISprite mIconSprite;
		private GameObject mBg;
		private GameObject mBg1;
		/// <summary>
		/// Passed with the icon's UIWidget to WidgetRenderQueueModifier each time an effect is
		/// attached.
		/// </summary>
		private int renderQueue = 2;
		
		protected int mCurrencyType;
		/// <summary>
		/// Receives mCurrencyType on an add-button click; while it is null, clicks do nothing.
		/// </summary>
		public SystemDelegate.IntDelegate actAddClick;
		public CurrencyItemController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			mNumLabel = mBehavior.GetLabel("currency_itemval_label");
			mAddBtn = mBehavior.GetCtrl("currency_itemadd_sprite");
			mIconSprite = mBehavior.GetSprite("currency_itemicon_sprite");
			mBg = mBehavior.GetCtrl("currency_itembg_sprite");
			mBg1 = mBehavior.GetCtrl("currency_itembg_sprite1");
		}
		
		/// <summary>
		/// The clone is activated because its template may be kept inactive, as
		/// CurrencyShowController keeps it.
		/// </summary>
		public static CurrencyItemController Create(GameObject parent, GameObject preItem, int currencyType, bool isShowAddBtn = true)
		{
			GameObject item = NGUITools.AddChild(parent, preItem);
        	item.SetActive(true);
			CurrencyItemController result = BaseBehavior.GetControllerObj<CurrencyItemController>(item);
			result.Init(currencyType, isShowAddBtn);
        	return result;
		}
		
		private void Init(int currencyType, bool isShowAddBtn = true)
		{
			Refresh(currencyType, isShowAddBtn);
			// Assigning onClick replaces any earlier handler on the button, so only OnAddClick
			// runs.
			UIEventListener.Get(mAddBtn).onClick = OnAddClick;
		}
		
		public void Refresh(int currencyType, bool isShowAddBtn = true)
		{
			mBehavior.gameObject.SetActive(true);
			// Named by its type, so that each counter of the bar has a path of its own.
			mBehavior.gameObject.name = currencyType.ToString();
			mCurrencyType = currencyType;
			// The ITEM_TYPE_TILI counter shows current over maximum, so 45 of 120 reads "45/120".
			// N0 adds group separators, so 12345 reads "12,345" under a culture that groups with
			// commas.
			if(currencyType == ItemDefine.ITEM_TYPE_TILI)
			{
				mNumLabel.text = string.Format("{0:N0}/{1:N0}", Currency.GetCurCurrencyNumFromType(currencyType), KnapsackManager.GetInstance().GetMaxPp());
			}
			else
			{
				mNumLabel.text = string.Format("{0:N0}", Currency.GetCurCurrencyNumFromType(currencyType));
			}
			mAddBtn.SetActive(isShowAddBtn);
			mIconSprite.GetComponent<KnapsackIconView>().Refresh(mCurrencyType, false);
			// ITEM_TYPE_ZHUANSHI gets a 95 by 105 icon, and every other type gets 78 by 78.
			if(currencyType == ItemDefine.ITEM_TYPE_ZHUANSHI)
			{
				mIconSprite.height = 105;
				mIconSprite.width = 95;
			}
			else
			{
				mIconSprite.height = 78;
				mIconSprite.width = 78;
			}
			AddIconEffect();
		}
		
		private void AddIconEffect()
		{
			// Children of the icon are removed first, so repeated Refresh calls replace the effect
			// instead of stacking copies.
			BJUtility.ClearChild(mIconSprite.gameObject);
			string tempName = string.Empty;
			if(mCurrencyType == ItemDefine.ITEM_TYPE_TILI)
			{
				tempName = "tili";
			}
			else if(mCurrencyType == ItemDefine.ITEM_TYPE_ZHUANSHI)
			{
				tempName = "zuanshi";
			}
			else if(mCurrencyType == ItemDefine.ITEM_TYPE_JINBI)
			{
				tempName = "jinbi";
			}
			else if(mCurrencyType == ItemDefine.ITEM_TYPE_GONGHUIZUANSHI)
			{
				tempName = "gonghuizuan";
			}
			else if(mCurrencyType == ItemDefine.ITEM_TYPE_XUNZHANG)
			{
				tempName = "xunzhang";
			}else if(mCurrencyType == ItemDefine.ITEM_TYPE_DUIHUAN)
			{
				tempName = "currency";
			}else if(mCurrencyType == ItemDefine.ITEM_TYPE_XX)
			{
				tempName = "xx";
			}
			
			// Types without a name above keep a bare icon. Otherwise the prefab name is the name
			// plus EFFECT_PATH, for example "jinbi_itemICON_effect".
			if(tempName == string.Empty){return;}
			
			GameObject effectObj = AssetBundleLoad.Instance.CreateGameObject(tempName + EFFECT_PATH);
			NGUIUtility.SetParentToIdentity(effectObj, mIconSprite.gameObject);
			WidgetRenderQueueModifier.AddIfNull(effectObj, mIconSprite.gameObject.GetComponent<UIWidget>(), renderQueue);
		}
		
		/// <summary>
		/// Icon, size and effect stay as the last Refresh left them; only the amount text is
		/// redrawn.
		/// </summary>
		public void RefeshNums()
		{
			if(mCurrencyType == ItemDefine.ITEM_TYPE_TILI)
			{
				mNumLabel.text = string.Format("{0:N0}/{1:N0}", Currency.GetCurCurrencyNumFromType(mCurrencyType), KnapsackManager.GetInstance().GetMaxPp());
			}
			else
			{
				mNumLabel.text = string.Format("{0:N0}", Currency.GetCurCurrencyNumFromType(mCurrencyType));
			}
		}
		
		
		public GameObject gameObject
		{
			get
			{
				return mBehavior.gameObject;
			}
		}
		
		private void OnAddClick(GameObject go)
		{
			if(null != actAddClick)
			{
				actAddClick(mCurrencyType);
			}
		}
	} 
}
