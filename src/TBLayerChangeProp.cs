using UnityEngine;

/// <summary>
/// Moves its object and children to the layer a skill player broadcasts on "battle_change_layer".
/// </summary>
public class TBLayerChangeProp : MonoBehaviour
{
    void Awake()
    {
        EventNotificationCenter.GetInstance().AddListener<int>("battle_change_layer", OnChangeLayer);
    }

    void OnDestroy()
    {
        EventNotificationCenter.GetInstance().RemoveListener<int>("battle_change_layer", OnChangeLayer);
    }

    private void OnChangeLayer(int layer)
    {
        gameObject.layer = layer;
        NGUITools.SetChildLayer(transform, layer);
    }
}
