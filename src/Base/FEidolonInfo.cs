/*
 * Holds one enemy unit read from a JSON entry: id, star, level and nature as ints, plus its raw
 * equipment value.
 */
namespace Base
{
    public class FEidolonInfo
    {
        public int charactorId;
        public int star;
        public int level;
        public int nature;
        public JsonValue equipData;

        public FEidolonInfo(JsonValue data)
        {
            charactorId = data.Get("charactorId").GetInt();
            star = data.Get("star").GetInt();
            level = data.Get("level").GetInt();
            nature = data.Get("nature").GetInt();
            // Kept as a JsonValue; the caller checks IsNull before using it.
            equipData = data.Get("equipmentIds");
        }
    }
}
