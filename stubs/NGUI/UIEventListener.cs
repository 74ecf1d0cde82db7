// Stand-in for NGUI's UIEventListener.
using UnityEngine;

// Holds the handlers of an object. The host fires them as NGUI's UICamera does, by
// go.SendMessage("OnClick"), go.SendMessage("OnPress", bool) or go.SendMessage("OnDrag", Vector2).
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    protected void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    protected void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }

    protected void OnDrag(Vector2 delta)
    {
        if (onDrag != null) onDrag(gameObject, delta);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
