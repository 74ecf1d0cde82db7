/*
 * Unity component holding an inspector-editable list that pairs each tile type with an integer
 * moves modifier.
 */
using System.Collections.Generic;
using UnityEngine;

public class TNEMovementModifier : MonoBehaviour
{
    [System.Serializable]
    public class MovementInfo
    {
        public int movesModifier;
        public TileNode.TileType tileType = TileNode.TileType.Normal;
    }

    public List<MovementInfo> moveInfos = new List<MovementInfo>();
}
