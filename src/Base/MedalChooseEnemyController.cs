using UnityEngine;

namespace Base
{
    /// <summary>
    /// The medal battle's enemy chooser, closed by its button.
    /// </summary>
    public class MedalChooseEnemyController
    {
        private LSharpBehavior mBehavior;

        public MedalChooseEnemyController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            UIEventListener.Get(mBehavior.GetCtrl("close_btn")).onClick = OnClose;
        }

        public void OnClose(GameObject go)
        {
            mBehavior.GetComponent<UIComponent>().End();
        }
    }
}
