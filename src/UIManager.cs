using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI root: its cameras, the anchor the panels hang under, and the stack of open panels
/// (UIComponents). A panel made without a parent is put under the anchor at currentZ_, and each
/// panel opened takes the next slot nearer the camera.
/// </summary>
public class UIManager : MonoBehaviour
{
    private const float Z_STEP = 100f;
    private const int MASK_SIZE = 4000;

    public Camera camera2D;
    public Camera camera3D;
    public GameObject uiAnchor;
    public UIComponent mBasePanel;
    public float currentZ_;

    private static UIManager instance_;
    private List<UIComponent> uiList_ = new List<UIComponent>();
    private List<GameObject> unClosePanels_ = new List<GameObject>();
    // The z slot of each panel placed under the anchor.
    private Dictionary<UIComponent, float> slots_ = new Dictionary<UIComponent, float>();

    public static UIManager GetInstance()
    {
        return instance_;
    }

    private void Awake()
    {
        instance_ = this;
    }

    private void OnDestroy()
    {
        if (instance_ == this)
        {
            instance_ = null;
        }
    }

    internal void PushUIComponent(UIComponent ui)
    {
        if (ui.transform.parent == null && uiAnchor != null)
        {
            ui.transform.SetParent(uiAnchor.transform, false);
            Vector3 pos = ui.transform.localPosition;
            pos.z = currentZ_;
            ui.transform.localPosition = pos;
            slots_[ui] = currentZ_;
            currentZ_ -= Z_STEP;
        }
        if (ui.isBasePanel)
        {
            mBasePanel = ui;
        }
        uiList_.Add(ui);
    }

    internal void RemoveUIComponent(UIComponent ui, bool isResume)
    {
        int index = uiList_.IndexOf(ui);
        if (index < 0)
        {
            return;
        }
        uiList_.RemoveAt(index);
        if (mBasePanel == ui)
        {
            mBasePanel = null;
        }
        float slot;
        bool hasSlot = slots_.TryGetValue(ui, out slot);
        slots_.Remove(ui);
        if (index == uiList_.Count)
        {
            // The top panel gives its slot back.
            if (hasSlot)
            {
                currentZ_ = slot;
            }
            if (isResume && uiList_.Count > 0)
            {
                uiList_[uiList_.Count - 1].Resume();
            }
        }
    }

    public UIComponent PeakUIComponent()
    {
        return uiList_.Count > 0 ? uiList_[uiList_.Count - 1] : null;
    }

    public int GetUICount()
    {
        return uiList_.Count;
    }

    public GameObject GetUIAnchor()
    {
        return uiAnchor;
    }

    /// <summary>
    /// CloseAllUI leaves these panels open.
    /// </summary>
    public void AddUnClosePanel(GameObject go)
    {
        if (!unClosePanels_.Contains(go))
        {
            unClosePanels_.Add(go);
        }
    }

    /// <summary>
    /// Closes every panel but the unclosable ones, now or at the next frame; with isResume the panel
    /// left on top gets OnResume.
    /// </summary>
    public void CloseAllUI(bool isResume, bool isImmediately)
    {
        if (isImmediately)
        {
            CloseAll(isResume);
        }
        else
        {
            StartCoroutine(CloseAllNextFrame(isResume));
        }
    }

    private IEnumerator CloseAllNextFrame(bool isResume)
    {
        yield return null;
        CloseAll(isResume);
    }

    private void CloseAll(bool isResume)
    {
        foreach (UIComponent ui in uiList_.ToArray())
        {
            if (ui != null && !unClosePanels_.Contains(ui.gameObject))
            {
                ui.CloseImmediately(false);
            }
        }
        if (isResume && PeakUIComponent() != null)
        {
            PeakUIComponent().Resume();
        }
    }

    /// <summary>
    /// The world z in front of every open panel.
    /// </summary>
    public float GetMaxWorldZ()
    {
        if (uiAnchor == null)
        {
            return currentZ_;
        }
        return uiAnchor.transform.TransformPoint(0, 0, currentZ_).z;
    }

    /// <summary>
    /// A dark panel just behind the given one, covering the screen; it moves and goes with it.
    /// </summary>
    public UIPanel CreateMaskLayer(UIPanel associatedPanel)
    {
        GameObject maskObj = new GameObject("MaskLayer");
        NGUIUtility.SetParentToIdentity(maskObj, associatedPanel.gameObject);
        maskObj.transform.localPosition = new Vector3(0, 0, 1);
        UIPanel mask = maskObj.AddComponent<UIPanel>();
        mask.depth = associatedPanel.depth - 1;

        GameObject spriteObj = new GameObject("Mask");
        NGUIUtility.SetParentToIdentity(spriteObj, maskObj);
        UISprite sprite = spriteObj.AddComponent<UISprite>();
        sprite.color = new Color(0, 0, 0, 0.5f);
        sprite.width = MASK_SIZE;
        sprite.height = MASK_SIZE;
        return mask;
    }

    public void DestroyMaskLayer(UIPanel mask)
    {
        if (mask != null)
        {
            Destroy(mask.gameObject);
        }
    }

    /// <summary>
    /// Brings the object in front of every open panel: the nearest z, and its panels' depths above
    /// the highest depth under the anchor.
    /// </summary>
    public void CreateTopLayer(Transform top)
    {
        Vector3 pos = top.position;
        pos.z = GetMaxWorldZ();
        top.position = pos;

        int maxDepth = 0;
        if (uiAnchor != null)
        {
            foreach (UIPanel panel in uiAnchor.GetComponentsInChildren<UIPanel>(true))
            {
                if (!panel.transform.IsChildOf(top) && panel.depth > maxDepth)
                {
                    maxDepth = panel.depth;
                }
            }
        }
        NGUIUtility.AdjustPanelDepth(top.gameObject, maxDepth, true);
    }
}
