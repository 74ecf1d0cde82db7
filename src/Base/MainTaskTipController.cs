using UnityEngine;

namespace Base
{
    /// <summary>
    /// The main task's tip of the main screen, made under a parent at x posX: its label shows the
    /// main task that MainTaskManager keeps, and it is hidden while there is none or when not shown.
    /// </summary>
    public class MainTaskTipController
    {
        private const string GUI_PATH = "MainTaskTip";

        private LSharpBehavior mBehavior;
        private UILabel mTaskLabel;
        private bool mIsShow;

        public MainTaskTipController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
            mTaskLabel = mBehavior.GetLabel("main_task_label");
        }

        public static MainTaskTipController Create(GameObject parent, float posX, bool isShow)
        {
            GameObject go = NGUITools.AddChild(parent, AssetBundleLoad.Instance.LoadObject<GameObject>(GUI_PATH, ".prefab"));
            go.transform.localPosition = new Vector3(posX, 0, 0);
            MainTaskTipController ctrl = go.GetControllerObj<MainTaskTipController>();
            ctrl.mIsShow = isShow;
            ctrl.Refresh();
            return ctrl;
        }

        public void Refresh()
        {
            int taskId = MainTaskManager.GetInstance().GetTaskId();
            mBehavior.gameObject.SetActive(mIsShow && taskId != 0);
            mTaskLabel.text = string.Format(LanguageManager.GetInstance().GetText("main_task_" + taskId), MainTaskManager.GetInstance().GetCurrentValue());
        }
    }
}
