using UnityEngine;

namespace Base
{
    /// <summary>
    /// The handler of a lineup's 3D stage: a unit chosen in the list goes to its slot on the stage
    /// ("embattle_change" brings the slot and what applies the change), and the player's drags of
    /// units on the stage go to the change callbacks, while the stage lets them.
    /// </summary>
    public class EmbattleHandler : MonoBehaviour
    {
        public delegate void ChangeCallback(int fromPos, int toPos);

        public bool canHandle = true;

        private ChangeCallback mChangeCallback;

        public void AddChangeCallback(ChangeCallback callback)
        {
            mChangeCallback += callback;
        }

        private void OnEnable()
        {
            EventNotificationCenter.GetInstance().AddListener<int, SystemDelegate.IntDelegate>(SceneEvent.EMBATTLE_CHANGE, OnEmbattleChange);
        }

        private void OnDisable()
        {
            EventNotificationCenter.GetInstance().RemoveListener<int, SystemDelegate.IntDelegate>(SceneEvent.EMBATTLE_CHANGE, OnEmbattleChange);
        }

        private void OnEmbattleChange(int pos, SystemDelegate.IntDelegate apply)
        {
            apply(pos);
        }

        /// <summary>
        /// The player dragged the unit of slot fromPos onto slot toPos, or off the stage (-1).
        /// </summary>
        public void DragUnit(int fromPos, int toPos)
        {
            if (canHandle && mChangeCallback != null)
            {
                mChangeCallback(fromPos, toPos);
            }
        }
    }
}
