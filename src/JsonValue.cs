/*
 * Holds a parsed or built JSON tree and reads and writes its text with Newtonsoft.Json. Parse
 * walks a JsonTextReader token by token through Read, building objects and arrays with the Add
 * methods, and ToJson walks the tree back out through Write. Scalar values sit in value_, and the
 * Get methods convert between them on read, so a number stored as text can still be read as an
 * int. Containers are created only for the kind that uses them, and every method checks kind_
 * before touching one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using Newtonsoft.Json;

/// <summary>
/// One node of a JSON document: an object, array, string, number, boolean or null.
/// A missing key or index reads as the shared JsonNull, so reads chain without null checks
/// and give 0, false or an empty string.
/// </summary>
public class JsonValue
{
    protected enum Kind { Null, Object, Array, String, Number, Boolean }

    private Kind kind_;
    // Object members keep the order they were added in; Add on an existing key replaces its value.
    private List<string> keys_;
    private Dictionary<string, JsonValue> fields_;
    private List<JsonValue> items_;
    // string for String, long or double for Number, bool for Boolean.
    private object value_;

    /// <summary>
    /// An empty object.
    /// </summary>
    public JsonValue() : this(Kind.Object)
    {
    }

    /// <summary>
    /// Only Object and Array get their lists and map; the other kinds leave them null, which is why
    /// every read checks kind_ first.
    /// </summary>
    protected JsonValue(Kind kind)
    {
        kind_ = kind;
        if (kind == Kind.Object)
        {
            keys_ = new List<string>();
            fields_ = new Dictionary<string, JsonValue>();
        }
        else if (kind == Kind.Array)
        {
            items_ = new List<JsonValue>();
        }
    }

    private JsonValue(Kind kind, object value) : this(kind)
    {
        value_ = value;
    }

    public static JsonValue Object()
    {
        return new JsonValue(Kind.Object);
    }

    public static JsonValue Array()
    {
        return new JsonValue(Kind.Array);
    }

    #region 读取

    public JsonValue this[string key]
    {
        get { return Get(key); }
    }

    public JsonValue this[int index]
    {
        get { return Get(index); }
    }

    public JsonValue Get(string key)
    {
        JsonValue value;
        // A null key, or a value that is not an object, also gives JsonNull; Get("a") on an array
        // is one case.
        if (kind_ == Kind.Object && key != null && fields_.TryGetValue(key, out value))
        {
            return value;
        }
        return JsonNull.GetInstance();
    }

    public JsonValue Get(int index)
    {
        // A negative or too-large index, or a value that is not an array, gives JsonNull.
        if (kind_ == Kind.Array && index >= 0 && index < items_.Count)
        {
            return items_[index];
        }
        return JsonNull.GetInstance();
    }

    public bool HasKey(string key)
    {
        return kind_ == Kind.Object && key != null && fields_.ContainsKey(key);
    }

    public string[] GetKeys()
    {
        // A copy of the keys in insertion order; changing the array does not change the object.
        return kind_ == Kind.Object ? keys_.ToArray() : new string[0];
    }

    /// <summary>
    /// The element count of an array or the member count of an object; 0 for anything else.
    /// </summary>
    public int GetLength()
    {
        if (kind_ == Kind.Array)
        {
            return items_.Count;
        }
        return kind_ == Kind.Object ? keys_.Count : 0;
    }

    public bool IsNull()
    {
        return kind_ == Kind.Null;
    }

    public bool IsArray()
    {
        return kind_ == Kind.Array;
    }

    public int GetInt()
    {
        // Outside the int range the cast, in C#'s default unchecked context, keeps only the low 32
        // bits, so 4294967297 reads as 1.
        return (int)GetLong();
    }

    public long GetLong()
    {
        // Tried in order: a stored long, a boolean as 1 or 0, text that parses as a whole number,
        // and last the double value cut toward zero. "12" gives 12, "12.7" fails the integer parse
        // and gives 12, and -3.9 gives -3; null, objects and arrays give 0.
        if (value_ is long)
        {
            return (long)value_;
        }
        if (value_ is bool)
        {
            return (bool)value_ ? 1 : 0;
        }
        string text = value_ as string;
        long result;
        if (text != null && long.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        return (long)GetDouble();
    }

    public float GetFloat()
    {
        return (float)GetDouble();
    }

    public double GetDouble()
    {
        if (value_ is double)
        {
            return (double)value_;
        }
        if (value_ is long)
        {
            return (long)value_;
        }
        if (value_ is bool)
        {
            return (bool)value_ ? 1 : 0;
        }
        string text = value_ as string;
        double result;
        // Invariant culture, so "1.5" and "1.5e3" (1500) parse the same on any device; text that
        // does not parse gives 0.
        if (text != null && double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        return 0;
    }

    /// <summary>
    /// A number is true when not 0; a string when it reads "true" or a non-zero number.
    /// </summary>
    public bool GetBoolean()
    {
        if (value_ is bool)
        {
            return (bool)value_;
        }
        string text = value_ as string;
        // "TRUE" also counts; "false" fails the number parse, so it gives 0 and thus false, as
        // does null.
        if (text != null && string.Equals(text.Trim(), "true", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        return GetDouble() != 0;
    }

    /// <summary>
    /// The text of a string, the written form of a number or boolean, the JSON text of an object
    /// or array, and an empty string for null.
    /// </summary>
    public string GetString()
    {
        // Checked first, because writing null as JSON would give the text "null" rather than an
        // empty string.
        if (kind_ == Kind.Null)
        {
            return string.Empty;
        }
        string text = value_ as string;
        // For a number this is its JSON form: 1.5 gives "1.5".
        return text ?? ToString();
    }

    #endregion

    #region 修改

    public JsonValue Add(string key, JsonValue value)
    {
        if (kind_ != Kind.Object)
        {
            throw new InvalidOperationException("JsonValue.Add(key, value) needs an object, not " + kind_);
        }
        if (value == null)
        {
            // A null value is stored as JsonNull, so it writes as null and reads as empty.
            value = JsonNull.GetInstance();
        }
        // A new key goes to the end, but an existing key keeps its place. Adding a=1, b=2 and then
        // a=3 writes {"a":3,"b":2}.
        if (!fields_.ContainsKey(key))
        {
            keys_.Add(key);
        }
        fields_[key] = value;
        return this;
    }

    public JsonValue Add(string key, string value)
    {
        return Add(key, FromString(value));
    }

    public JsonValue Add(string key, int value)
    {
        return Add(key, new JsonValue(Kind.Number, (long)value));
    }

    public JsonValue Add(string key, long value)
    {
        return Add(key, new JsonValue(Kind.Number, value));
    }

    public JsonValue Add(string key, float value)
    {
        // The float is widened to double, so 0.1f is stored as 0.10000000149011612 and written
        // that way.
        return Add(key, (double)value);
    }

    public JsonValue Add(string key, double value)
    {
        return Add(key, new JsonValue(Kind.Number, value));
    }

    public JsonValue Add(string key, bool value)
    {
        return Add(key, new JsonValue(Kind.Boolean, value));
    }

    public JsonValue Add(JsonValue value)
    {
        if (kind_ != Kind.Array)
        {
            throw new InvalidOperationException("JsonValue.Add(value) needs an array, not " + kind_);
        }
        items_.Add(value ?? JsonNull.GetInstance());
        return this;
    }

    public JsonValue Add(string value)
    {
        return Add(FromString(value));
    }

    public JsonValue Add(int value)
    {
        return Add(new JsonValue(Kind.Number, (long)value));
    }

    public JsonValue Add(long value)
    {
        return Add(new JsonValue(Kind.Number, value));
    }

    public JsonValue Add(double value)
    {
        return Add(new JsonValue(Kind.Number, value));
    }

    public JsonValue Add(bool value)
    {
        return Add(new JsonValue(Kind.Boolean, value));
    }

    public void Remove(string key)
    {
        // A key not present, or a value that is not an object, is left as it is.
        if (HasKey(key))
        {
            fields_.Remove(key);
            keys_.Remove(key);
        }
    }

    private static JsonValue FromString(string value)
    {
        // A null string becomes JsonNull, so it writes as null, not as an empty string.
        return value == null ? JsonNull.GetInstance() : new JsonValue(Kind.String, value);
    }

    #endregion

    #region 文本

    /// <summary>
    /// Reads JSON text; the text must hold exactly one value.
    /// </summary>
    public static JsonValue Parse(string text)
    {
        using (JsonTextReader reader = new JsonTextReader(new StringReader(text)))
        {
            // Date-like text stays a string instead of being turned into a DateTime.
            reader.DateParseHandling = DateParseHandling.None;
            reader.FloatParseHandling = FloatParseHandling.Double;
            // The first Read moves onto the first token; empty or blank text has none and throws.
            if (!reader.Read())
            {
                throw new JsonReaderException("JsonValue.Parse: no JSON value in the text");
            }
            JsonValue value = Read(reader);
            // Any token after the value, even a comment, makes the parse fail.
            if (reader.Read())
            {
                throw new JsonReaderException("JsonValue.Parse: text after the JSON value at " + reader.Path);
            }
            return value;
        }
    }

    private static JsonValue Read(JsonReader reader)
    {
        switch (reader.TokenType)
        {
            case JsonToken.StartObject:
                JsonValue obj = Object();
                while (reader.Read() && reader.TokenType != JsonToken.EndObject)
                {
                    // Inside an object the reader stands on a property name here; the next Read
                    // moves to its value.
                    string key = (string)reader.Value;
                    reader.Read();
                    // A key repeated in the text keeps its first position and takes its last
                    // value.
                    obj.Add(key, Read(reader));
                }
                return obj;
            case JsonToken.StartArray:
                JsonValue array = Array();
                while (reader.Read() && reader.TokenType != JsonToken.EndArray)
                {
                    array.Add(Read(reader));
                }
                return array;
            case JsonToken.String:
                return new JsonValue(Kind.String, (string)reader.Value);
            case JsonToken.Integer:
                // Integers past the long range come as BigInteger and are kept as doubles.
                return reader.Value is long ? new JsonValue(Kind.Number, reader.Value)
                    : new JsonValue(Kind.Number, (double)(BigInteger)reader.Value);
            case JsonToken.Float:
                return new JsonValue(Kind.Number, Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture));
            case JsonToken.Boolean:
                return new JsonValue(Kind.Boolean, reader.Value);
            case JsonToken.Null:
            case JsonToken.Undefined:
                return JsonNull.GetInstance();
            default:
                throw new JsonReaderException("JsonValue.Parse: unexpected " + reader.TokenType + " at " + reader.Path);
        }
    }

    /// <summary>
    /// A string gives its own text; every other value gives its JSON text.
    /// </summary>
    public override string ToString()
    {
        string text = value_ as string;
        if (text != null)
        {
            // A string is returned without quotes, as abc, while ToJson gives "abc" with them.
            return text;
        }
        return ToJson();
    }

    /// <summary>
    /// The compact JSON text of this value.
    /// </summary>
    public string ToJson()
    {
        StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
        using (JsonTextWriter writer = new JsonTextWriter(sw))
        {
            Write(writer);
        }
        // The writer is disposed before the text is read so all of it is flushed; a closed
        // StringWriter still returns its text.
        return sw.ToString();
    }

    private void Write(JsonWriter writer)
    {
        switch (kind_)
        {
            case Kind.Object:
                writer.WriteStartObject();
                // Members are written in keys_ order, so output follows insertion order.
                for (int i = 0; i < keys_.Count; i++)
                {
                    writer.WritePropertyName(keys_[i]);
                    fields_[keys_[i]].Write(writer);
                }
                writer.WriteEndObject();
                break;
            case Kind.Array:
                writer.WriteStartArray();
                for (int i = 0; i < items_.Count; i++)
                {
                    items_[i].Write(writer);
                }
                writer.WriteEndArray();
                break;
            case Kind.Null:
                writer.WriteNull();
                break;
            default:
                // value_ holds a long, double, string or bool here, each of which WriteValue
                // writes as JSON.
                writer.WriteValue(value_);
                break;
        }
    }

    #endregion
}
