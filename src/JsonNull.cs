/// <summary>
/// The JSON null value. One shared instance stands for every null, so it is never changed.
/// </summary>
public class JsonNull : JsonValue
{
    private static readonly JsonNull instance_ = new JsonNull();

    private JsonNull() : base(Kind.Null)
    {
    }

    public static JsonNull GetInstance()
    {
        return instance_;
    }
}
