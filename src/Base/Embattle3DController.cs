using System.Collections;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// The lineup's 3D stage: which unit stands in each slot, the hero's equipment shown on it,
    /// and whether the player may drag the units around.
    /// </summary>
    public class Embattle3DController
    {
        private GameObject mRoot;
        private int[] mTeam = new int[0];
        private JsonValue mHeroEquip;
        private bool mCanHandlerRole = true;
        private EmbattleHandler mDetectHandler;

        public static Embattle3DController Create(GameObject root)
        {
            Embattle3DController ctrl = new Embattle3DController();
            ctrl.mRoot = root;
            BaseBehavior.Create(root, ctrl);
            return ctrl;
        }

        public void InitHeroEquip(JsonValue equipData)
        {
            mHeroEquip = equipData;
        }

        public void SetCanHandlerRole(bool canHandler)
        {
            mCanHandlerRole = canHandler;
            if (mDetectHandler != null)
            {
                mDetectHandler.canHandle = canHandler;
            }
        }

        /// <summary>
        /// The handler of the player's drags on the stage, let through while the units may be
        /// moved.
        /// </summary>
        public void SetDetectHandler(EmbattleHandler handler)
        {
            mDetectHandler = handler;
            handler.canHandle = mCanHandlerRole;
        }

        /// <summary>
        /// Puts the units in their slots (unit id per slot, 0 for an empty one), one slot a frame.
        /// </summary>
        public IEnumerator RefreshTeam(int[] team)
        {
            mTeam = new int[team.Length];
            for (int i = 0; i < team.Length; i++)
            {
                mTeam[i] = team[i];
                yield return null;
            }
        }

        public void ChangeTeamPos(int pos, int unitId)
        {
            mTeam[pos] = unitId;
        }

        public void SwapTeamPos(int posA, int posB)
        {
            int unitId = mTeam[posA];
            mTeam[posA] = mTeam[posB];
            mTeam[posB] = unitId;
        }
    }
}
