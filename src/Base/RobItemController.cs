using UnityEngine;

namespace Base
{
    /// <summary>
    /// One escort on the rob map: the player's icon, name and level, cloned into its map slot; the
    /// player's own escort is marked.
    /// </summary>
    public class RobItemController
    {
        private LSharpBehavior mBehaviour;
        private RobInfo mInfo;

        public RobItemController(LSharpBehavior behaviour)
        {
            mBehaviour = behaviour;
        }

        public static RobItemController Create(GameObject parent, GameObject item, RobInfo info, RobController robController)
        {
            GameObject obj = NGUITools.AddChild(parent, item);
            obj.SetActive(true);
            RobItemController ctrl = obj.GetControllerObj<RobItemController>();
            ctrl.mInfo = info;
            ctrl.Refresh();
            return ctrl;
        }

        private void Refresh()
        {
            mBehaviour.GetCtrl("icon_sprite").GetComponent<KnapsackIconView>().Refresh(mInfo.GetIcon(), false);
            mBehaviour.GetLabel("name_lab").text = mInfo.GetName();
            mBehaviour.GetLabel("level_lab").text = "Lv" + mInfo.GetLevel();
            mBehaviour.GetCtrl("self_mark").SetActive(mInfo.GetIsMyGpId());
        }
    }
}
