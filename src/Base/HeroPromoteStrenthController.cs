/*
 * Creates the strengthen panel from its bundle prefab and returns the controller GetControllerObj
 * gives for it; the controller only keeps its behavior.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The hero's strengthen panel, opened from the star promotion battle.
    /// </summary>
    public class HeroPromoteStrenthController
    {
        private const string GUI_PATH = "HeroPromoteStrenthPanel";

        private LSharpBehavior mBehavior;

        public HeroPromoteStrenthController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        /// <summary>
        /// Nothing is filled or wired after creation, so the panel shows only its prefab content.
        /// </summary>
        public static HeroPromoteStrenthController Create()
        {
            GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            return go.GetControllerObj<HeroPromoteStrenthController>();
        }
    }
}
