using UnityEngine;

namespace Base
{
    /// <summary>
    /// The icon of one unit of a lineup, cloned from a template at a slot.
    /// </summary>
    public class ArenaEidolonItem
    {
        private LSharpBehavior mBehavior;

        public ArenaEidolonItem(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        public static ArenaEidolonItem Create(GameObject item, GameObject parent)
        {
            GameObject obj = NGUITools.AddChild(parent, item);
            obj.SetActive(true);
            return obj.GetControllerObj<ArenaEidolonItem>();
        }

        public void Init(int unitId)
        {
            mBehavior.GetCtrl("icon_sprite").GetComponent<KnapsackIconView>().Refresh(unitId, false);
        }
    }
}
