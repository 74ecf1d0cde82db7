// Stand-in for NGUI's UIEventListener.
using UnityEngine;

// Holds the handlers of an object. The host fires them as NGUI's UICamera does, by
// go.SendMessage("OnClick") or go.SendMessage("OnPress", bool).
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    protected void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    protected void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
