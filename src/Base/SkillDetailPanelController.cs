/*
 * Fills a skill detail popup. Create instantiates the prefab, sets the handbook and dragon flags
 * and calls Init with a BattleSkill, whose config drives every label. ShowInfo builds a skill icon
 * and fills in the name, unlock requirement, level and description. ShowPassivitySkill formats the
 * detailed text from per-level values computed by GetSkillGrowth. The buff icon and text are
 * hidden when the config's buff id has no BuffConfig, and the close control ends the root
 * UIComponent.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Base
{
	public class SkillDetailPanelController
	{
		public UILabel nameLab;
		public UILabel descLab;
		public GameObject closeObj;

		public UILabel passivityLab;
		public UILabel skillCDPRLabel;
		private UILabel skillTypeLabel;
		private UILabel skillTypeValue;

		public UILabel openStarLab;
		private UILabel skillLevelLab;
		private UILabel skillLevelValue;

		public GameObject passivityActiveObj;
		public UISprite buffIcon;
		public UILabel buffDescLab;

		public GameObject normalBg;
		public GameObject passivityObj;
		public GameObject passivityTitle;
		public GameObject passivityDetail;
		public GameObject titleObj;
		private LSharpBehavior mBehavior;
		private UIComponent mRoot;
		private BattleSkill mSkill;
		private SkillConfig mConfig;
		private GameObject mSkillParent;
		private bool isHandBook_ = false;
		private bool isUnlock = false;
		private bool isDragon_ = false;
		public SkillDetailPanelController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			InitStart();
		}

		public void InitStart()
		{
			mRoot = mBehavior.GetComponent<UIComponent>();
			normalBg = mBehavior.GetCtrl("SkillDetail_Bg_Sprite");
			mSkillParent = mBehavior.GetCtrl("SkillParent");

			passivityObj = mBehavior.GetCtrl("SkillDetail_Passivity_Site");
			passivityTitle = mBehavior.GetCtrl("SkillDetail_PassivityTitle_Site");
			passivityDetail = mBehavior.GetCtrl("SkillDetail_PassivityDetail_Site");
			titleObj = mBehavior.GetCtrl("SkillDetail_Title_Obj");
			passivityActiveObj = mBehavior.GetCtrl("SkillDetail_PassivitySelBg_Sprite");
			closeObj = mBehavior.GetCtrl("SkillDetail_Close_Obj");
			skillTypeLabel = mBehavior.GetLabel("SkillDetail_skill_type_label");
			skillTypeValue = mBehavior.GetLabel("SkillDetail_skill_type_value_label");
			openStarLab = mBehavior.GetLabel("SkillDetail_OpenStar_Label");
			nameLab = mBehavior.GetLabel("SkillDetail_Name_Label");
			descLab = mBehavior.GetLabel("SkillDetail_Desc_Label");
			passivityLab = mBehavior.GetLabel("SkillDetail_Passivity_Label");
			skillLevelLab = mBehavior.GetLabel("SkillDetail_skill_level_label");
			skillLevelValue = mBehavior.GetLabel("SkillDetail_skill_level_value_label");
			buffDescLab = mBehavior.GetLabel("SkillDetail_BuffDesc_label");
			buffIcon = mBehavior.GetSprite("SkillDetail_BuffIcon_Sprite");
			skillCDPRLabel = mBehavior.GetLabel("SkillDetail_SkillCD_PR_label");
			skillCDPRLabel.gameObject.SetActive(false);
            skillTypeLabel.text = LanguageManager.GetInstance().GetText("skill_type_format");
            UIEventListener.Get(closeObj).onClick = OnClose;

			// When the UIComponent has an open action, the panel starts at alpha 0; nothing in
			// this class sets the alpha back.
			if (mBehavior.GetComponent<UIComponent>().openAction != null)
			{
                //特殊处理
				mBehavior.GetComponent<UIPanel>().alpha = 0;
			}
		}

		public static SkillDetailPanelController Create(BattleSkill skill, bool isHandBook_, bool isDragon = false)
		{
			GameObject newObject = AssetBundleLoad.Instance.CreateGameObject("PreUISkillDetailPanel");
			NGUIUtility.ResetObjPos(newObject, FindObjBJUtility.panelParent.gameObject);

			var controller = newObject.GetControllerObj<SkillDetailPanelController>();
            // Both flags must be set before Init, because ShowInfo and the icon it creates read
            // them.
            controller.isHandBook_ = isHandBook_;
            controller.isDragon_ = isDragon;
			controller.Init(skill);
			return controller;
		}
        /// <summary>
        /// 解锁技能星级关闭
        /// </summary>
        public void RefreshUnlockStarClose()
        {
            this.openStarLab.gameObject.SetActive(false);
        }

		private void Init(BattleSkill skill)
		{
			mSkill = skill;
			mConfig = mSkill.GetSkillConfig();
			ShowInfo();
			// In handbook mode the unlock requirement is hidden after ShowInfo, whatever text
			// ShowInfo wrote there.
			if (isHandBook_) {
                RefreshUnlockStarClose();
            }
		}

		private void ShowInfo()
		{
			ShowBuffInfo();
			// The icon inside the panel is created with clicking off, so it opens no further
			// detail panel. Its level label is hidden because the level has its own label here.
			SkillItemController sController = SkillItemController.Create(mSkillParent, mSkill, isHandBook_, false);
			sController.HideLv();
			nameLab.text = LanguageManager.GetInstance().GetText(mConfig.GetName());

			// An unlock star of 0 hides the requirement. Otherwise dragons show a star value, and
			// others show a quality-level text filled with the step; both are wrapped in
			// parentheses.
			if (mConfig.GetUnlockStar() == 0)
			{
				RefreshUnlockStarClose();
			}
			else
            {
                string str = "";
                if (isDragon_)
                    str = "(" + string.Format(LanguageManager.GetInstance().GetText("dragon_star_value"), mConfig.GetUnlockStar()) + ")";
                else
                    str = "(" + string.Format(LanguageManager.GetInstance().GetText("eidolon_level_lv_" + GlobalConfig.GetInstance().GetEidolonStarQuality(mConfig.GetUnlockStar())), GlobalConfig.GetInstance().GetEidolonStarStep(mConfig.GetUnlockStar())) + ")";
                openStarLab.text = str;
            }

            // The level caption's format gets an empty argument. The number goes in the separate
            // value label, or a "cannot grow" text is shown for skills without level-up.
            skillLevelLab.text = string.Format(LanguageManager.GetInstance().GetText("skill_level_txt"), "");
			if (mSkill.GetSkillConfig().GetHaveLvUp()) {
                skillLevelValue.text = mSkill.GetLevel() + "";
			} else {
                skillLevelValue.text = LanguageManager.GetInstance().GetText("skill_cant_growth");
			}
			descLab.text = LanguageManager.GetInstance().GetText(mConfig.GetDesc());

			ShowPassivitySkill();

			passivityActiveObj.SetActive(false);
		}

		private void ShowPassivitySkill()
		{
			// This can be null, for example for a level 0 skill; the last branch below then
			// formats the text with level 1 values.
			SkillLevelConfig skillLevelConfig = SkillManager.GetInstance().GetSkillUpInfoByIdAndLv(mSkill.GetSkillID(), mSkill.GetLevel());
			string skillTypeStr = string.Empty;
			// The last decimal digit of the skill id picks the type text. Id 10029 gives
			// skill_type_9, and any other ending gives skill_type_1.
			if (mSkill.GetSkillID() % 10 == 9) {
				skillTypeStr = LanguageManager.GetInstance().GetText("skill_type_9");
			} else {
				skillTypeStr = LanguageManager.GetInstance().GetText("skill_type_1");
			}
            skillTypeValue.text = skillTypeStr;
			passivityLab.gameObject.SetActive(true);
			// Skills that cannot level use their detail text as it is. Growable skills fill its
			// placeholders with values from GetSkillGrowth.
			if (!mConfig.GetHaveLvUp())
			{
				passivityLab.text = LanguageManager.GetInstance().GetText(mConfig.GetDetailDesc());
			}
            else if (skillLevelConfig != null)
			{
				object[] ary = GetSkillGrowth(skillLevelConfig, mSkill.GetLevel());
				passivityLab.text = string.Format(LanguageManager.GetInstance().GetText(mConfig.GetDetailDesc()), ary);
			}
			else
			{
				//当等级为0的时候 技能描述按照1级的技能来显示
                SkillLevelConfig skillLevelConfig1 = SkillManager.GetInstance().GetSkillUpInfoByIdAndLv(mSkill.GetSkillID(), 1);
                object[] ary = GetSkillGrowth(skillLevelConfig1, 1);
				passivityLab.text = string.Format(LanguageManager.GetInstance().GetText(mConfig.GetDetailDesc()), ary);
			}

			normalBg.gameObject.SetActive(false);
			passivityObj.SetActive(true);

            // Reparents the title object into the passive layout's title slot.
            NGUIUtility.SetParentToIdentity(titleObj, passivityTitle);
		}

		/// <summary>
		/// Each placeholder value is original + base value for the level + growth × (level − config
		/// base level). For example, original 5, base 20, growth 3, level 4 and base level 1 give 5
		/// + 20 + 9 = 34. The three lists are read at the same index, so the base and growth lists
		/// need at least as many entries as the original values.
		/// </summary>
		public object[] GetSkillGrowth(SkillLevelConfig levelConfig, int skillLv)
		{
			object[] ary = null;
			int[] orignalId = mConfig.GetOriginalValues();
			List<int> configlv = SkillManager.GetInstance().GetSkillBaseValue(mSkill.GetSkillID(), skillLv);
			List<int> configValue = levelConfig.GetValueGrowth();

			ary = new object[orignalId.Length];
			for (int i = 0; i < orignalId.Length; i++)
			{
				ary[i] = orignalId[i] + configlv[i] + configValue[i] * (skillLv - levelConfig.GetBaseLevel());
				if (mSkill.GetSkillConfig().IsRateIndex(i))
				{
                    // Rate values are parsed back from their string form as a float and divided by
                    // 10; for example, 34 becomes 3.4.
                    ary[i] = float.Parse(ary[i].ToString()) / 10.0f;
				}
			}

			return ary;
		}

		private void ShowBuffInfo()
		{
			BuffConfig buffConfig = SkillManager.GetInstance().GetBuffByID(mConfig.GetBuffId());
			if (buffConfig == null)
			{
				buffIcon.gameObject.SetActive(false);
				buffDescLab.gameObject.SetActive(false);
				return;
			}
			// The sprite name is the buff id itself, so the atlas must hold a sprite named with
			// that id.
			buffIcon.spriteName = mConfig.GetBuffId().ToString();
			buffDescLab.text = LanguageManager.GetInstance().GetText(buffConfig.GetBuffDesc());
		}

		public void OnClose(GameObject go)
		{
			mRoot.End();
		}
	}
}
