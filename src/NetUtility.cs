public class NetUtility
{
    // The command code an answer carries.
    public static int GetCommand(JsonValue answer)
    {
        return answer.Get("code").GetInt();
    }
}
