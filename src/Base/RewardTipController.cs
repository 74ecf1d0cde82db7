/*
 * Shows a reward popup. Create instantiates the prefab, gets the controller bound to it and calls
 * Init. Init lifts the panel to the top UI layer, builds up to eight reward cells from the
 * RewardInfo and plays a sound. Each cell is cloned from a template item into a UIGrid and its
 * name is tinted by quality, and equipment and eidolon cells also get star labels. The title and
 * confirm button are wired once in the constructor, and SetNameText or SetPayForWhoText can
 * replace the title later. Pressing confirm destroys the whole popup object.
 */
using UnityEngine;

namespace Base
{
	public class RewardTipController
	{
		private const string DEWARD_TIP_NAME = "RewardTipPanel";
		/// <summary>
		/// The cap is shared by all reward kinds together, not counted per kind. Once eight cells
		/// exist, the rest of the current kind and every later kind are skipped.
		/// </summary>
		private const int MAX_REWARD_COUNT = 8;
		public BJLanguageTextPair titleText;
		private UILabel mNameLabel;
		public GameObject listObj;
		public GameObject itemObj;
		public TweenPosition tweenPos;
		public TweenAlpha tweenAlpha;
		public GameObject confirmBtn;
		public UILabel confirmBtnLab;
		protected LSharpBehavior mBehavior;
		protected RewardInfo mRewardInfo;

		public RewardTipController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			InitModel();
		}

		/// <summary>
		/// Looks up every child control by name, so the behavior's object must already contain
		/// these children when the constructor runs. It also sets the default title text and hooks
		/// the confirm click.
		/// </summary>
		private void InitModel()
		{
			mNameLabel = mBehavior.GetLabel("b_e_title_congratulationsObtain_label");
			mNameLabel.text = LanguageManager.GetInstance().GetText("b_e_title_congratulationsObtain_label");
			listObj = mBehavior.GetCtrl("reward_list");
			itemObj = mBehavior.GetCtrl("reward_item");
			tweenPos = mBehavior.GetComponent<TweenPosition>();
			tweenAlpha = mBehavior.GetComponent<TweenAlpha>();
			confirmBtn = mBehavior.GetCtrl("confirm_btn");
			confirmBtnLab = mBehavior.GetLabel("confirm_btn_label");
			UIEventListener.Get(confirmBtn).onClick = OnConfirm;
			confirmBtnLab.text = LanguageManager.GetInstance().GetText("equip_select_confirm_btn_lab");
		}

        public void SetNameText()
        {
            mNameLabel.text = LanguageManager.GetInstance().GetText("buy_success_tip_title");
        }

        public void SetPayForWhoText(string name)
        {
            mNameLabel.text = string.Format(LanguageManager.GetInstance().GetText("who_pay_success"),name);
        }

        /// <summary>
        /// Returns the GameObject rather than the controller, so a caller that wants SetAutoDestory
        /// or the title setters must get the controller from it.
        /// </summary>
        public static GameObject Create(RewardInfo rewardInfo)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject(DEWARD_TIP_NAME);

			var controller = go.GetControllerObj<RewardTipController>();
			controller.Init(rewardInfo);

			return go;
		}

		public void Init(RewardInfo rewardInfo)
		{
            // The panel goes to the top layer first, and mRewardInfo must be assigned before
            // GetRewardList, which reads it.
            UIManager.GetInstance().CreateTopLayer(mBehavior.transform);
            mRewardInfo = rewardInfo;
			GetRewardList();
			AudioManager.GetInstance().PlaySoundEffect("Audio/sound_effect/reward_show");
		}

		/// <summary>
		/// Fills the grid in a fixed order: plain items, fashion ids, hero equipment, ornaments,
		/// eidolons, then ornament pieces. For example, with 5 items and 6 equipment pieces, all 5
		/// items and only the first 3 equipment pieces appear, and every later kind is skipped.
		/// Reposition runs once at the end so the grid lays out every added cell.
		/// </summary>
		private void GetRewardList()
		{
			int limit = 0;
			foreach (KnapsackItem item in mRewardInfo.GetItems())
			{
				if (limit >= MAX_REWARD_COUNT) break;
				GameObject go = KnapsackItemController.Create(itemObj, listObj, item);
				RefreshItemColor(go, item);
				limit++;
			}

			foreach (int item in mRewardInfo.GetFashionItems())
			{
                if (limit >= MAX_REWARD_COUNT) break;
                // Fashion rewards arrive as bare ids, so each is wrapped as a one-count item for
                // the cell controller. RefreshEquipInfo with null then hides the count label and
                // skips the stars.
                KnapsackItem knapsackItem = KnapsackItem.Create(item, 1);
				GameObject go = KnapsackItemController.Create(itemObj, listObj, knapsackItem);
				RefreshItemColor(go, knapsackItem);
                RefreshEquipInfo(null, go);
                limit++;
			}

			foreach (HeroEquipmentInfo item in mRewardInfo.GetHeroEquipmentItems())
			{
                if (limit >= MAX_REWARD_COUNT) break;
                // Equipment is shown through its equipment id with count 1, and its star label
                // comes from the HeroEquipmentInfo.
                KnapsackItem knapsackItem = KnapsackItem.Create(item.GetEquipmentId(), 1);
				GameObject go = KnapsackItemController.Create(itemObj, listObj, knapsackItem);
				RefreshItemColor(go, knapsackItem);
				RefreshEquipInfo(item, go);
				limit++;
			}
			//宝具
			foreach (int item in mRewardInfo.GetOrnamentItems())
			{
                if (limit >= MAX_REWARD_COUNT) break;
                KnapsackItem knapsackItem = KnapsackItem.Create(item, 1);
				GameObject go = KnapsackItemController.Create(itemObj, listObj, knapsackItem);
				RefreshItemColor(go, knapsackItem);
                RefreshEquipInfo(null, go);
                limit++;
			}

            foreach (EidolonInfo item in mRewardInfo.GetEidolonItems())
            {
                if (limit >= MAX_REWARD_COUNT) break;
                // Eidolons also become one-count items. RefreshEidolonInfo hides their count and
                // writes the eidolon's stars.
                KnapsackItem knapsackItem = KnapsackItem.Create(item.GetEidolonID(), 1);
                GameObject go = KnapsackItemController.Create(itemObj, listObj, knapsackItem);
                RefreshItemColor(go, knapsackItem);
                RefreshEidolonInfo(item, go);
                limit++;
            }
            //宝具碎片
            foreach (KnapsackItem item in mRewardInfo.GetOrnamentPieces())
            {
                if (limit >= MAX_REWARD_COUNT) break;
                GameObject go = KnapsackItemController.Create(itemObj, listObj, item);
                RefreshItemColor(go, item);
                limit++;
            }

			listObj.GetComponent<UIGrid>().Reposition();
		}

		/// <summary>
		/// Hides the count label, since these rewards are single pieces. When info is null it
		/// returns before touching the star label, so ornament and fashion cells keep that label as
		/// the template has it.
		/// </summary>
		private void RefreshEquipInfo(HeroEquipmentInfo info, GameObject go)
		{
			GameObject starGo = go.transform.Find("item_star").gameObject;
			GameObject itemNumLabel = go.transform.Find("knapsack_item_num_lab").gameObject;
			if (itemNumLabel != null)
				itemNumLabel.SetActive(false);
			if (starGo != null)
			{
				UILabel lab = starGo.GetComponent<UILabel>();
				if (lab == null || info == null)
					return;
				lab.gameObject.SetActive(true);
				int quality = info.GetStar();
				lab.text = BJUtility.CreateQualityStarMini(quality);
			}
		}
		private void RefreshEidolonInfo(EidolonInfo info, GameObject go)
		{
			GameObject itemNumLabel = go.transform.Find("knapsack_item_num_lab").gameObject;
			if (itemNumLabel != null)
				itemNumLabel.SetActive(false);
			GameObject starGo = go.transform.Find("item_star").gameObject;
			if (starGo != null)
			{
				UILabel lab = starGo.GetComponent<UILabel>();
				if (lab == null || info == null)
					return;
				lab.gameObject.SetActive(true);
				int quality = info.GetStar();
				lab.text = BJUtility.CreateQualityStarMini(quality);
			}
		}

		/// <summary>
		/// Quality comes from the price config of the item's type and falls back to 0 when there is
		/// no config. GlobalConfig then maps that quality to the name colour.
		/// </summary>
		private void RefreshItemColor(GameObject go, KnapsackItem item)
		{
			KnapsackItemController kController = go.GetControllerObj<KnapsackItemController>();
			ItemPriceConfig itemPriceConfig = WarehouseManager.GetInstance().GetItemPriceConfig(item.GetItemType());
			int itemQuality = 0;
			if (itemPriceConfig != null) {
				itemQuality = itemPriceConfig.GetQuality();
			}
			Color color = GlobalConfig.GetInstance().GetQualityColor(itemQuality);
			kController.RefreshNameColor(color);
		}

		/// <summary>
		/// Passing true lets the popup close itself through AutoDestroy and its Animation, and
		/// hides the confirm button. Passing false turns both components off and leaves closing to
		/// the confirm button.
		/// </summary>
		public void SetAutoDestory(bool active)
		{
			mBehavior.GetComponent<AutoDestroy>().enabled = active;
			mBehavior.GetComponent<Animation>().enabled = active;
			confirmBtn.SetActive(!active);
		}

		private void OnConfirm(GameObject go)
		{
			// Destroys the whole popup object, not only the button.
			Object.Destroy(mBehavior.gameObject);
		}

	}
}
