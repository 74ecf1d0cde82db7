using UnityEngine;

namespace Elvevex
{
    /// <summary>
    /// The local player's own character on the world map. A tap on the map walks it there; a tap on
    /// a character walks it to stand in front of it and chat. PlayerLocalCtrl snaps its off-mesh
    /// targets to the nearest edge and saves its position when it is destroyed.
    /// </summary>
    public class MyRoleController : PlayerLocalCtrl
    {
        private const float TAP_RAY_LENGTH = 1000f;

        protected override void UpdateOperate()
        {
            WorldMapManager map = WorldMapManager.Instance;
            if (!Input.GetMouseButtonDown(0) || !map.mainCamera.enabled)
                return;

            RaycastHit hit;
            if (!Physics.Raycast(map.mainCamera.ScreenPointToRay(Input.mousePosition), out hit, TAP_RAY_LENGTH))
                return;
            NpcController npc = hit.transform.GetComponentInParent<NpcController>();
            if (npc != null)
                map.MovePlayerToTargetNpcPos(npc.npcInfo_.id, this, true);
            else
                MovePlayerToTargetPos(hit.point);
        }
    }
}
