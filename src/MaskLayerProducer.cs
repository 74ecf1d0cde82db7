/*
 * Asks UIManager to create a mask layer for a panel when this component wakes, and to destroy that
 * layer when the component is destroyed.
 */
using UnityEngine;

// 负责在挂载的PANEL背后画遮罩层
public class MaskLayerProducer : MonoBehaviour
{
    // 对应Panel, 若为空则默认为该类挂载的gameobject
    public UIPanel associatedPanel;

    public bool dontCreateUponBasePanel;

    private UIPanel maskPanel1_;

    void Awake()
    {
        if (dontCreateUponBasePanel)
        {
            // When this skip applies, maskPanel1_ stays null and OnDestroy does nothing.
            if (UIManager.GetInstance().mBasePanel != null && UIManager.GetInstance().GetUICount() == 2)
            {
                return;
            }
        }

        if (associatedPanel == null)
        {
            associatedPanel = gameObject.GetComponent<UIPanel>();
        }

        maskPanel1_ = UIManager.GetInstance().CreateMaskLayer(associatedPanel);

        BJDebug.Log("create mask layer");
    }

    void OnDestroy()
    {
        if (maskPanel1_ != null)
        {
            BJDebug.Log("destory mask layer");
            UIManager.GetInstance().DestroyMaskLayer(maskPanel1_);
        }
    }
}
