using System;
using Newtonsoft.Json;

/// <summary>
/// Loads a config table (through ConfigFileManager) straight into typed rows. A missing table
/// gives an empty object, so a RootEntity has a null root.
/// </summary>
public class DorberioDataManager
{
    private static DorberioDataManager instance_;
    private JsonSerializerSettings settings_;

    public static DorberioDataManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new DorberioDataManager();
        }
        return instance_;
    }

    private DorberioDataManager()
    {
        settings_ = new JsonSerializerSettings();
        settings_.Converters.Add(new KnapsackItemConverter());
    }

    public T LoadConfig<T>(string name) where T : new()
    {
        string text = ConfigFileManager.GetInstance().GetConfigText(name);
        if (string.IsNullOrEmpty(text))
        {
            return new T();
        }
        return JsonConvert.DeserializeObject<T>(text, settings_);
    }

    // KnapsackItem keeps its type and count private: rows hold it as {"type", "num"}, read by its own Init.
    private class KnapsackItemConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(KnapsackItem);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            KnapsackItem item = new KnapsackItem();
            item.Init(JsonUtility.ToObject(Newtonsoft.Json.Linq.JToken.Load(reader).ToString(Formatting.None)));
            return item;
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
