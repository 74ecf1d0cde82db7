/*
 * Places the nature-restraint chart under a parent. Create instantiates the panel, parents it,
 * attaches the behavior by this class's full name and returns the controller that behavior holds.
 * The controller keeps only its behavior.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The chart of which nature beats which, shown beside a lineup.
    /// </summary>
    public class NatureRestrainController
    {
        private const string GUI_PATH = "NatureRestrainPanel";

        private LSharpBehavior mBehavior;

        public NatureRestrainController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        public static NatureRestrainController Create(GameObject parent)
        {
            GameObject obj = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
            NGUIUtility.SetParent(obj, parent);
            BaseBehavior.Create(obj, "Base.NatureRestrainController");
            return BaseBehavior.GetControllerObj<NatureRestrainController>(obj);
        }
    }
}
