/// <summary>
/// The state of the new-player guide.
/// </summary>
public class GuideManager
{
    private static GuideManager instance_;

    /// <summary>
    /// Public field that any caller can set or read directly.
    /// </summary>
    public bool isJumpGuideBattle;
    private bool isGuiding_;

    public static GuideManager Instance
    {
        get
        {
            // The instance is made on the first read of Instance and then reused.
            if (instance_ == null)
            {
                instance_ = new GuideManager();
            }
            return instance_;
        }
    }

    public void SetIsGuiding(bool isGuiding)
    {
        isGuiding_ = isGuiding;
    }
}
