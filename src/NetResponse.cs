namespace Priveza
{
    /// <summary>
    /// An answer from the server: its JSON field map, with "code" (the command it answers), "seq"
    /// (the request it answers, 0 for a message the server pushes) and "sc" (status, 0 = success).
    /// </summary>
    public class NetResponse
    {
        private JsonValue json_;

        public NetResponse(JsonValue json)
        {
            json_ = json;
        }

        public JsonValue GetJson()
        {
            return json_;
        }

        public int GetCode()
        {
            return json_.Get("code").GetInt();
        }

        public int GetSeq()
        {
            return json_.HasKey("seq") ? json_.Get("seq").GetInt() : 0;
        }

        public int GetStatusCode()
        {
            return json_.HasKey("sc") ? json_.Get("sc").GetInt() : 0;
        }

        public bool IsSuccess()
        {
            return GetStatusCode() == 0;
        }
    }
}
