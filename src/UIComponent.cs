using System.Collections;
using UnityEngine;

/// <summary>
/// A panel of the UI stack. On Awake it joins UIManager's stack (which places it), on Start it runs
/// its open action and sends NextFrame a frame later; End closes it and sends OnResume to the panel
/// that is on top again. Listeners are GUIEvent's: event name, listener ID, delegate.
/// </summary>
public class UIComponent : MonoBehaviour
{
    public bool isBasePanel;
    public UIAniAction openAction;

    private GUIEvent event_ = new GUIEvent();
    private bool isEnd_;

    /// <summary>
    /// Makes a panel from a view.
    /// </summary>
    public static UIComponent Create(GameObject prefab)
    {
        GameObject go = Instantiate(prefab);
        return go.GetComponent<UIComponent>();
    }

    private void Awake()
    {
        event_.SetGameObject(gameObject);
        if (UIManager.GetInstance() != null)
        {
            UIManager.GetInstance().PushUIComponent(this);
        }
    }

    private IEnumerator Start()
    {
        if (openAction != null)
        {
            openAction.OnPanelStart();
            StartCoroutine(openAction.Execute());
        }
        yield return null;
        event_.TrigerEvent(GUIEvent.NEXT_FRAME);
    }

    private void OnDestroy()
    {
        if (!isEnd_ && UIManager.GetInstance() != null)
        {
            UIManager.GetInstance().RemoveUIComponent(this, true);
        }
    }

    public void AddEventListener(string eventName, GUIEvent.FrameDelegate func, string id)
    {
        event_.AddEventListener(eventName, func, id);
    }

    public UIPanel GetPanel()
    {
        return gameObject.GetComponent<UIPanel>();
    }

    public void End()
    {
        CloseImmediately(true);
    }

    /// <summary>
    /// Closes the panel now; the panel under it gets OnResume only when isResume is set (not when
    /// another panel is about to open).
    /// </summary>
    public void CloseImmediately(bool isResume)
    {
        if (isEnd_)
        {
            return;
        }
        isEnd_ = true;
        if (UIManager.GetInstance() != null)
        {
            UIManager.GetInstance().RemoveUIComponent(this, isResume);
        }
        Destroy(gameObject);
    }

    internal void Resume()
    {
        event_.TrigerEvent(GUIEvent.ON_RESUME);
        if (isBasePanel)
        {
            EventNotificationCenter.GetInstance().Broadcast("base_panel_onResume");
        }
    }
}
