namespace Base
{
    /// <summary>
    /// The dispatch of eidolons to buildings: the building whose dispatch panel is open and the
    /// VIP levels that open each dispatch slot.
    /// </summary>
    public class DispatchEidolonManager
    {
        // The control name prefix of the shrine's dispatch layout.
        private const string PRE_SHRINE = "shrine_";

        private static DispatchEidolonManager instance_ = null;

        private string mCurUnitId = string.Empty;

        public static DispatchEidolonManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new DispatchEidolonManager();
            }
            return instance_;
        }

        public string GetPreShrine()
        {
            return PRE_SHRINE;
        }

        /// <summary>
        /// The VIP level opening each slot, from the global config value of the key (a JSON
        /// array such as "[0,2,5,8]").
        /// </summary>
        public JsonValue GetVipOpenList(string vipOpenKey)
        {
            string value = GlobalConfig.GetInstance().GetGameValueByKey(vipOpenKey);
            return string.IsNullOrEmpty(value) ? JsonValue.Array() : BJUtility.ToJsonValue(value);
        }

        public void SetCurUnitId(string unitId)
        {
            mCurUnitId = unitId;
        }
    }
}
