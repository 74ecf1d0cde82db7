using UnityEngine;

namespace Elvevex
{
    /// <summary>
    /// The local player's own character on the world map. A tap on the map walks it there; a tap on
    /// a character walks it to stand in front of it and chat; a tap on another player shows who it
    /// is. PlayerLocalCtrl snaps its off-mesh
    /// targets to the nearest edge and saves its position when it is destroyed.
    /// </summary>
    public class MyRoleController : PlayerLocalCtrl
    {
        private const float TAP_RAY_LENGTH = 1000f;

        /// <summary>
        /// The player's own head tip: name, guild or spouse, VIP level and honor, which its listeners
        /// keep up with the title choice, a rename and a guild change.
        /// </summary>
        void Start()
        {
            PlayerInfo info = PlayerInfo.GetInstance();
            PlayerHeadTip tip = PlayerHeadTip.Create(gameObject);
            tip.Refresh(HeroManager.GetInstance().GetHeroInfo().GetCharactorId(), info.GetName(), SessionManager.GetInstance().GuildName,
                SessionManager.GetInstance().GuildDuty, info.GetVipLevel(), HeroManager.GetInstance().MUseHonorId, true, info.TitleType_, info.CoupleName_);
            tip.AddListener();
            SetHeadTip(tip.gameObject);
        }

        protected override void UpdateOperate()
        {
            WorldMapManager map = WorldMapManager.Instance;
            if (!Input.GetMouseButtonDown(0) || !map.mainCamera.enabled)
                return;

            RaycastHit hit;
            if (!Physics.Raycast(map.mainCamera.ScreenPointToRay(Input.mousePosition), out hit, TAP_RAY_LENGTH))
                return;
            NpcController npc = hit.transform.GetComponentInParent<NpcController>();
            OtherPlayerController other = hit.transform.GetComponentInParent<OtherPlayerController>();
            if (npc != null)
                map.MovePlayerToTargetNpcPos(npc.npcInfo_.id, this, true);
            else if (other != null)
                ShowOtherPlayer(other.friendInfo);
            else
                MovePlayerToTargetPos(hit.point);
        }

        /// <summary>
        /// The main screen's icon of the other player tapped, which opens the player's details.
        /// </summary>
        private void ShowOtherPlayer(FriendInfo info)
        {
            OtherPlayerIcon icon = BasePanelController.GetInstance().InterludeOtherPlayer;
            icon.Refresh(info);
            icon.mObj.SetActive(true);
        }
    }
}
