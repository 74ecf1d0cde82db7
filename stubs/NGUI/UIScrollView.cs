// Stand-in for NGUI's UIScrollView.
using UnityEngine;

// Keeps its movement and limits; ResetPosition puts the panel back where it started. Nothing is
// dragged or drawn.
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public OnDragNotification onDragFinished;
    public UIProgressBar horizontalScrollBar;

    // The project's own addition: the name and bounds given to LimitUISrcollView.
    public string limitName;
    public Vector4 limits;

    // Run-time state, not copied by Instantiate (as in the engine).
    [System.NonSerialized] bool mStarted;
    [System.NonSerialized] Vector3 mStartPos;
    [System.NonSerialized] Vector2 mStartOffset;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    protected void Awake()
    {
        Remember();
    }

    void Remember()
    {
        if (mStarted) return;
        mStarted = true;
        mStartPos = transform.localPosition;
        if (panel != null) mStartOffset = panel.clipOffset;
    }

    public void ResetPosition()
    {
        Remember();
        DisableSpring();
        transform.localPosition = mStartPos;
        if (panel != null) panel.clipOffset = mStartOffset;
    }

    public void UpdatePosition()
    {
    }

    public void DisableSpring()
    {
        SpringPanel spring = GetComponent<SpringPanel>();
        if (spring != null) spring.enabled = false;
    }

    public void LimitUISrcollView(string name, float x1, float y1, float x2, float y2)
    {
        limitName = name;
        limits = new Vector4(x1, y1, x2, y2);
    }
}
