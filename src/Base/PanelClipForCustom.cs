using UnityEngine;

namespace Base
{
    /// <summary>
    /// Clips a particle effect inside a scrolled panel: the effect's clip shader is cut to the
    /// panel's clip area, moved by the custom offsets. Nothing is drawn here, so it only keeps them.
    /// </summary>
    public class PanelClipForCustom : MonoBehaviour
    {
        public UIPanel clipPanel;
        public float xoffsetCustom;
        public float yoffsetCustom;
    }
}
