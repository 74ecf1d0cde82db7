using UnityEngine;

namespace Base
{
    /// <summary>
    /// The icon that follows the finger while a unit is dragged from a lineup's list.
    /// </summary>
    public class EmbattleDragItemCtrl : MonoBehaviour
    {
        public UISprite icon;
    }
}
