/*
 * Scales a particle effect's stretch length to the UI scale of the hero model it sits under, then
 * removes itself. Awake tries once. If the model, its parent or the renderer is not ready, Update
 * retries each frame; the component destroys itself once the scale is set, or when the model is
 * found but the layer or active check fails.
 */
using UnityEngine;
public class HideEffectAtGUI : MonoBehaviour
{
    public GameObject EffectObj;
    public string LayerName = "GUI";
    private GameObject playerObj;
    private int layerMask;
    private HeroModel mode;
    private int GUIScale = 540;
    private ParticleSystemRenderer rend;
    private bool isSuccessSet=false;
    private void Awake()
    {
        mode = NGUITools.FindInParents<HeroModel>(EffectObj);
        rend = EffectObj.GetComponentInChildren<ParticleSystemRenderer>();
        if (mode != null)
        {
            playerObj = mode.gameObject;
        }
        // NameToLayer returns -1 for an unknown name, which no object layer equals, so in that
        // case the scaling never runs.
        layerMask = LayerMask.NameToLayer(LayerName);
        if (this.gameObject.layer == layerMask && EffectObj.activeSelf && playerObj != null && playerObj.transform.parent!=null&&rend!=null)
        {
            // lengthScale is 3 times the model parent's x scale divided by 540: a parent scale of
            // 540 gives 3, and 270 gives 1.5.
            rend.lengthScale = 3f * playerObj.transform.parent.localScale.x / GUIScale;
            isSuccessSet = true;
        }
    }
    // Update is called once per frame
    private void Update()
    {
        if (!isSuccessSet)
        {
            mode = NGUITools.FindInParents<HeroModel>(EffectObj);
            if (mode != null)
            {
                playerObj = mode.gameObject;

                if (this.gameObject.layer == layerMask && EffectObj.activeSelf)
                {
                    if (playerObj != null && playerObj.transform.parent != null && rend != null)
                    {
                        rend.lengthScale = 3f * playerObj.transform.parent.localScale.x / GUIScale;
                        isSuccessSet = true;
                    }
                }
                else
                {
                    Destroy(this);
                }
            }
        }
        else
        {
            Destroy(this);
        }
    }
}
