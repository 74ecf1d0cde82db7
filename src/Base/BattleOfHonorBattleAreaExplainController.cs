/*
 * Spawns the battle area panel from the asset bundle and fills its four labels with the texts the
 * caller passes in. The close button ends the panel's UI component. Create gets the controller
 * through the spawned object, so the constructor has already stored the behaviour and wired the
 * close button before the labels are set.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The battle area panel of the battle of honour: the servers fighting in the player's area,
    /// and the area's rule.
    /// </summary>
    public class BattleOfHonorBattleAreaExplainController
    {
        private const string PANEL_NAME = "BattleOfHonorBattleAreaExplainPanel";

        private LSharpBehavior mBehavior;

        /// <summary>
        /// The behaviour is kept so that Create and OnClose can find the panel's controls by name.
        /// </summary>
        public BattleOfHonorBattleAreaExplainController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
        }

        public static BattleOfHonorBattleAreaExplainController Create(string serversTitle, string servers, string ruleTitle, string rule)
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(PANEL_NAME);
            BattleOfHonorBattleAreaExplainController ctrl = go.GetControllerObj<BattleOfHonorBattleAreaExplainController>();
            ctrl.mBehavior.GetLabel("servers_title_lab").text = serversTitle;
            ctrl.mBehavior.GetLabel("servers_lab").text = servers;
            ctrl.mBehavior.GetLabel("rule_title_lab").text = ruleTitle;
            ctrl.mBehavior.GetLabel("rule_lab").text = rule;
            return ctrl;
        }

        private void OnClose(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
