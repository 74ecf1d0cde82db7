/*
 * Handles one selectable beast icon in a lineup grid. Create clones the template under the parent,
 * shows it, stores the id and picks the sprite named after the id. A click on the item passes that
 * id to the delegate given by SetDelegate.
 */
using UnityEngine;

namespace Base
{
    /// <summary>
    /// One beast of a lineup's beast grid; choosing it calls back with its id.
    /// </summary>
    public class EmbattleDragonItemController
    {
        private LSharpBehavior mBehavior;
        private int mDragonId;
        private SystemDelegate.IntDelegate mDelegate;

        public EmbattleDragonItemController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            UIEventListener.Get(mBehavior.gameObject).onClick = OnClick;
        }

        public static EmbattleDragonItemController Create(GameObject parent, GameObject item, int dragonId)
        {
            GameObject go = NGUITools.AddChild(parent, item);
            go.SetActive(true);
            EmbattleDragonItemController ctrl = go.GetControllerObj<EmbattleDragonItemController>();
            ctrl.mDragonId = dragonId;
            // The sprite name is the id's decimal text, so id 12 selects the sprite "12".
            ctrl.mBehavior.GetSprite("dragon_sprite").spriteName = dragonId.ToString();
            return ctrl;
        }

        public void SetDelegate(SystemDelegate.IntDelegate dele)
        {
            mDelegate = dele;
        }

        public GameObject GetGameObject()
        {
            return mBehavior.gameObject;
        }

        private void OnClick(GameObject go)
        {
            // Until SetDelegate is called, clicks do nothing.
            if (mDelegate != null)
            {
                mDelegate(mDragonId);
            }
        }
    }
}
