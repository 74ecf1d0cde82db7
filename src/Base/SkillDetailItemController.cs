/*
 * Displays one star row of a skill's detail list. Create clones a template under a parent, records
 * handbook mode and passes the skill and a zero-based star index to Init. Rows at or below the
 * skill's starting star hide themselves. Other rows show the star number and that star's
 * description.
 */
using UnityEngine;

namespace Base
{
	public class SkillDetailItemController
	{
		public UILabel startLab;
		public UILabel startDescLab;
		public GameObject selSignObj;

		private LSharpBehavior mBehavior;
		private BattleSkill mSkill;
		private int mStarIndex;
		private bool isHandBook_;
		public SkillDetailItemController(LSharpBehavior behavior)
		{
			mBehavior = behavior;
			InitStart();
		}

		public void InitStart()
		{
			selSignObj = mBehavior.GetCtrl("SkillDetail_SelBg_Sprite");
			startLab = mBehavior.GetLabel("SkillDetail_Star_Label");
			startDescLab = mBehavior.GetLabel("SkillDetail_StarDesc_Label");
			startLab.enabled = false;
		}

		public static SkillDetailItemController Create(GameObject preObj, GameObject parent, BattleSkill skill, int starIndex, bool isHandBook)
		{
			GameObject newObject = NGUITools.AddChild(parent, preObj);
			newObject.SetActive(true);
			var controller = newObject.GetControllerObj<SkillDetailItemController>();
			// This flag is set before Init because ShowInfo reads it when deciding whether to show
			// the selection marker.
			controller.isHandBook_ = isHandBook;
			controller.Init(skill, starIndex);
			return controller;
		}

		private void Init(BattleSkill skill, int starIndex)
		{
			mSkill = skill;
			mStarIndex = starIndex;
			ShowInfo();
		}

		private void ShowInfo()
		{
			// starIndex is zero-based. With a starting star of 2, index 1 (star 2) is hidden and
			// index 2 (star 3) is shown.
			if (mStarIndex + 1 > mSkill.GetSkillConfig().GetStartStar())
			{
				var num = LanguageManager.GetInstance().GetNums((mStarIndex + 1).ToString());
				startLab.text = num + LanguageManager.GetInstance().GetText("eidolon_forum_star");
				startDescLab.text = mSkill.GetSkillConfig().GetDetailDescByStar(mStarIndex + 1);
				// The marker flags the row that matches the skill's current star, and it is not
				// shown in handbook mode.
				if (mSkill.GetStar() == mStarIndex + 1)
				{
					if (!isHandBook_)
					{
						selSignObj.SetActive(true);
					}
				}
			}
			else
			{
				mBehavior.gameObject.SetActive(false);
				selSignObj.SetActive(false);
			}
		}
	}
}
