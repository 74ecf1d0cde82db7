using System.Collections.Generic;

namespace Base
{
    /// <summary>
    /// The equipment and medal tab of the rebirth panel, and the tab states the panel switches
    /// between.
    /// </summary>
    public class EquipmentRecycleController
    {
        public const int TAB_STATE_EIDOLON = 0;
        public const int TAB_STATE_EQUIP = 1;
        public const int TAB_STATE_EQUIP_RECYCLE = 2;
        public const int TAB_STATE_MEDAL = 3;
        public const int TAB_STATE_FASHION = 4;
        public const int TAB_STATE_ARTIFACT = 5;
        public const int TAB_STATE_EIDOLON_RECYCLE = 6;
        public const int TAB_STATE_ARTIFACT_RECYCLE = 7;

        /// <summary>
        /// Set by the panel; called when this tab takes over, to drop the eidolon selection.
        /// </summary>
        public SystemDelegate.VoidDelegate clearEidolonObj;

        private LSharpBehavior mBehavior;
        private List<string> mSelectIds = new List<string>();

        public EquipmentRecycleController(LSharpBehavior behavior)
        {
            mBehavior = behavior;
        }

        /// <summary>
        /// Makes the piece (equipment or medal uid) the only one chosen.
        /// </summary>
        public void SelectOne(string equipId)
        {
            if (clearEidolonObj != null)
            {
                clearEidolonObj();
            }
            mSelectIds.Clear();
            mSelectIds.Add(equipId);
        }
    }
}
