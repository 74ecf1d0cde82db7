using UnityEngine;

namespace Base
{
    /// <summary>
    /// The promotion panel of one eidolon (from the handbook or the lineup): its name, level, star and
    /// power, and the rebirth panel that it opens. Shown again when a panel over it closes.
    /// </summary>
    public class PromoteController
    {
        private const string GUI_PATH = "PromotePanel";

        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private UILabel mNameLabel;
        private UILabel mLevelLabel;
        private UILabel mStarLabel;
        private UILabel mFightLabel;
        private GameObject mRebirthBtn;
        private int mEidolonId;

        public PromoteController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.GetComponent<UIComponent>();
            mNameLabel = mBehavior.GetLabel("promote_name_label");
            mLevelLabel = mBehavior.GetLabel("promote_level_label");
            mStarLabel = mBehavior.GetLabel("promote_star_label");
            mFightLabel = mBehavior.GetLabel("promote_fight_label");
            mRebirthBtn = mBehavior.GetCtrl("promote_rebirth_btn");
            mBehavior.GetLabel("promote_rebirth_btn_label").text = LanguageManager.GetInstance().GetText("promote_rebirth_btn_label");
            UIEventListener.Get(mRebirthBtn).onClick = OnRebirth;
            UIEventListener.Get(mBehavior.GetCtrl("promote_close_btn")).onClick = OnClose;
            mRoot.AddEventListener("OnResume", OnResume, mBehavior.gameObject.GetInstanceID().ToString());
        }

        public static PromoteController Create(int eidolonId)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            PromoteController controller = BaseBehavior.GetControllerObj<PromoteController>(go);
            controller.mEidolonId = eidolonId;
            controller.Refresh();
            return controller;
        }

        /// <summary>
        /// The hero (no eidolon of that id) shows its own level and star and has no rebirth.
        /// </summary>
        private void Refresh()
        {
            EidolonInfo info = EidolonManager.GetInstance().GetEidolonInfoMapByEidolonID(mEidolonId);
            mRebirthBtn.SetActive(info != null);
            if (info == null)
            {
                HeroInfo hero = HeroManager.GetInstance().GetHeroInfo();
                mNameLabel.text = PlayerInfo.GetInstance().GetName();
                mLevelLabel.text = "LV." + hero.GetLevel();
                mStarLabel.text = BJUtility.CreateQualityStar(hero.GetStar(), false);
                mFightLabel.text = hero.GetBattleCombat().ToString();
                return;
            }
            mNameLabel.text = EidolonManager.GetInstance().GetEidolonConfig(mEidolonId).GetName();
            mLevelLabel.text = "LV." + info.GetLevel();
            mStarLabel.text = BJUtility.CreateQualityStar(info.GetStar(), false);
            mFightLabel.text = info.GetBattleCombat().ToString();
        }

        private void OnResume(GameObject go)
        {
            Refresh();
        }

        private void OnRebirth(GameObject go)
        {
            EidolonRebirthController.Create(mEidolonId, this);
        }

        private void OnClose(GameObject go)
        {
            mRoot.End();
        }
    }
}
