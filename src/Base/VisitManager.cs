namespace Base
{
    /// <summary>
    /// Visiting another player's home: remembers whose home it is and enters the visit scene.
    /// </summary>
    public class VisitManager
    {
        private const string VISIT_SCENE = "VisitScene";

        private static VisitManager instance_;

        private string mVisitGpId;

        public static VisitManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new VisitManager();
            }
            return instance_;
        }

        public void OnVisit(string gpId)
        {
            mVisitGpId = gpId;
            HTScene scene = new HTScene(VISIT_SCENE);
            scene.Init();
            HTSceneManager.GetInstance().LoadScene(scene);
        }
    }
}
