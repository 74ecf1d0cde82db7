/*
 * Controls a skill icon cell. Create instantiates the prefab under a parent, sets the handbook and
 * click flags and calls RefreshSkill. RefreshSkill shows the level for learned, upgradable skills,
 * hooks the click that opens SkillDetailPanelController, and starts a coroutine that sets the icon
 * one frame later. The dragon flag set by SetIsDragon is passed on to the detail panel. The last
 * created cell is also kept in a static field shared by all instances.
 */
using UnityEngine;
using System.Collections;

namespace Base
{
	public class SkillItemController
	{
		public UILabel lvLabel;
		public UISprite iconSprite;

		private LSharpBehavior mBehavior;
		private BattleSkill mCurSkill;
        private bool isHandBook_ = false;
        private bool isDragon = false;
        static GameObject skillItemObj;

        private bool canShowBook = true;

		public SkillItemController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			lvLabel = mBehavior.GetLabel("lv_label");
			iconSprite = mBehavior.GetSprite("Skill_ItemIcon_Sprite");
		}

		public static SkillItemController Create(GameObject parent, BattleSkill skill, bool isHandBook_ = false,bool canClick = true)
		{
			GameObject go = AssetBundleLoad.Instance.CreateGameObject("PreUISkillItemObj");
			// Because this field is static, GetObj on any instance returns the object from the
			// latest Create call, not necessarily its own.
			skillItemObj = go;
			NGUIUtility.SetParent(go, parent);
			SkillItemController sController = go.GetControllerObj<SkillItemController>();
            // Puts the icon one depth above the parent's sprite so that it draws on top when the
            // parent is a sprite.
            if (parent.GetComponent<UISprite>() != null)
            {
                sController.iconSprite.depth = (parent.GetComponent<UISprite>().depth + 1);
            }
            // These flags are set before RefreshSkill because it reads canShowBook, and the
            // coroutine it starts reads isHandBook_.
            sController.isHandBook_ = isHandBook_;
            sController.canShowBook = canClick;
			sController.RefreshSkill(skill);

			return sController;
		}

		public void SetIsDragon()
		{
			isDragon = true;
		}

        public SkillItemController HideLv()
        {
            lvLabel.gameObject.SetActive(false);
            return this;
        }

		public void RefreshSkill(BattleSkill skill)
		{
			mCurSkill = skill;
			if (lvLabel != null)
			{
				if (mCurSkill.IsLearn() && skill.GetSkillConfig().GetHaveLvUp())
				{
					lvLabel.text = mCurSkill.GetLevel().ToString();
					lvLabel.gameObject.SetActive(true);
				}
				else
				{
					lvLabel.gameObject.SetActive(false);
				}
			}
            // With clicks off, no handler is assigned here, so a handler set earlier on the same
            // listener stays in place.
            if (canShowBook) {
                UIEventListener.Get(mBehavior.gameObject).onClick = OnSkillDetail;
            }
            mBehavior.StartCoroutine(RefreshIcon());
		}
        /// <summary>
        /// 刷新技能，手册技能
        /// </summary>
        /// <param name="skill"></param>
        /// <param name="isHandBook"></param>
        public void RefreshSkill(BattleSkill skill, bool isHandBook)
        {
            isHandBook_ = isHandBook;
            RefreshSkill(skill);
        }

        public void RefreshHideLv()
        {
            lvLabel.gameObject.SetActive(false);
        }

        IEnumerator RefreshIcon()
        {
            // Waits one frame before setting the icon.
            yield return 0;
            // Handbook mode always passes false as the last argument and hides the level label.
            // Otherwise the last argument is true for unlearned skills.
            if (isHandBook_) {
                IconUtility.SetSkillIcons(iconSprite.gameObject, mCurSkill.GetSkillID(), !isHandBook_);
                lvLabel.gameObject.SetActive(false);
            } else {
                IconUtility.SetSkillIcons(iconSprite.gameObject, mCurSkill.GetSkillID(), !mCurSkill.IsLearn());
            }
        }

        public void SetIconSize(int h,int w)
        {
            iconSprite.height = h;
            iconSprite.width = w;
        }

		public void OnSkillDetail(GameObject obj)
		{
            SkillDetailPanelController.Create(mCurSkill, isHandBook_, isDragon);
		}

        public GameObject GetObj() {
            return skillItemObj;
        }
	}
}
