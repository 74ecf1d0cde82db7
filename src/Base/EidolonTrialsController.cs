using UnityEngine;

namespace Base
{
    /// <summary>
    /// The hero star trial panel (the Trials card of path 10047): the hero's star and the next one of
    /// its star table, when the trial opens again after a lost or quit battle, and a button that
    /// fights the trial in the hero improve battle.
    /// </summary>
    public class EidolonTrialsController
    {
        private LSharpBehavior mBehavior;
        private UIComponent mRoot;
        private GameObject mFightBtn;

        public EidolonTrialsController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mRoot = mBehavior.GetComponent<UIComponent>();
            mFightBtn = mBehavior.GetCtrl("trials_fight_btn");
            mBehavior.GetLabel("trials_title_label").text = LanguageManager.GetInstance().GetText("nav_page_10047");
            UIEventListener.Get(mFightBtn).onClick = OnFight;
            UIEventListener.Get(mBehavior.GetCtrl("trials_close_btn")).onClick = OnClose;
            EventNotificationCenter.GetInstance().AddListener(SceneEvent.START_NEW_SCENE2, Refresh);
            Refresh();
        }

        public void OnDestroy()
        {
            EventNotificationCenter.GetInstance().RemoveListener(SceneEvent.START_NEW_SCENE2, Refresh);
        }

        /// <summary>
        /// Also when the main scene is current again (back from a battle).
        /// </summary>
        private void Refresh()
        {
            if (mBehavior == null)
            {
                return;
            }
            HeroInfo hero = HeroManager.GetInstance().GetHeroInfo();
            HeroAdvanceStarConfig next = HeroManager.GetInstance().GetNextStarAdvanceConfig();
            mBehavior.GetLabel("trials_star_label").text = BJUtility.CreateQualityStar(hero.GetStar(), false);
            mBehavior.GetLabel("trials_next_star_label").text = next == null ? LanguageManager.GetInstance().GetText("trials_max_star_label") : BJUtility.CreateQualityStar(next.GetStar(), false);
            mFightBtn.SetActive(next != null);
            long wait = HeroManager.GetInstance().GetAdvanceStarInfo().NextOpenTime - GameManager.GetInstance().GetCurrentTime();
            mBehavior.GetLabel("trials_open_label").text = wait > 0 ? string.Format(LanguageManager.GetInstance().GetText("trials_open_label"), Timer.GetFormatTime(wait)) : string.Empty;
        }

        private void OnFight(GameObject go)
        {
            if (HeroManager.GetInstance().GetAdvanceStarInfo().NextOpenTime > GameManager.GetInstance().GetCurrentTime())
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText("trials_closed_tip"), true);
                return;
            }
            int star = HeroManager.GetInstance().GetHeroInfo().GetStar();
            StartBattle(star, star + 1);
        }

        /// <summary>
        /// The server computes the battle (25003); it is played over this panel, which shows again
        /// when the battle is left.
        /// </summary>
        private void StartBattle(int currentStar, int nextStar)
        {
            SocketNetCommand command = new SocketNetCommand(25003, delegate (JsonValue json)
            {
                JsonValue battleParam = json.Get("battleParam");
                HeroImproveBattleSceneHandler.Wrap(battleParam, false, 0, currentStar, nextStar);
                BaseBattleSceneHandler.EnterOverScreens(battleParam, TBBattleType.heroImproveBattle);
            });
            SocketManager.GetInstance().Send(command);
        }

        private void OnClose(GameObject go)
        {
            mRoot.End();
        }
    }
}
