using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads with defaults, parsing and writing for JsonValue, and the escaping used when JSON text
/// travels inside a JavaScript string.
/// </summary>
public class JsonUtility
{
    public static bool IsNull(JsonValue json)
    {
        return json == null || json.IsNull();
    }

    /// <summary>
    /// A missing or null member gives defaultValue.
    /// </summary>
    public static int GetInt(JsonValue json, string key, int defaultValue)
    {
        return IsNull(json) || IsNull(json.Get(key)) ? defaultValue : json.Get(key).GetInt();
    }

    public static long GetLong(JsonValue json, string key, long defaultValue)
    {
        return IsNull(json) || IsNull(json.Get(key)) ? defaultValue : json.Get(key).GetLong();
    }

    public static bool GetBoolean(JsonValue json, string key, bool defaultValue)
    {
        return IsNull(json) || IsNull(json.Get(key)) ? defaultValue : json.Get(key).GetBoolean();
    }

    public static string GetString(JsonValue json, string key, string defaultValue)
    {
        return IsNull(json) || IsNull(json.Get(key)) ? defaultValue : json.Get(key).GetString();
    }

    /// <summary>
    /// Appends each element of the array as an int.
    /// </summary>
    public static void CopyJsonToIntList(JsonValue json, List<int> list)
    {
        for (int i = 0, len = json.GetLength(); i < len; i++)
        {
            list.Add(json.Get(i).GetInt());
        }
    }

    /// <summary>
    /// Parses JSON text; empty text gives JsonNull. The reader also takes the looser JavaScript
    /// forms (single quotes, bare member names).
    /// </summary>
    public static JsonValue ToObject(string text)
    {
        if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
        {
            return JsonNull.GetInstance();
        }
        return JsonValue.Parse(text);
    }

    /// <summary>
    /// Parses JSON text that came from a JavaScript side, such as a text field inside config rows.
    /// </summary>
    public static JsonValue ToObjectFromJS(string text)
    {
        return ToObject(text);
    }

    public static string ToString(JsonValue json)
    {
        return json == null ? "null" : json.ToJson();
    }

    /// <summary>
    /// The JSON text escaped to sit inside a JavaScript string literal.
    /// </summary>
    public static string ToStringForJS(JsonValue json)
    {
        return EscapeJavascriptString(ToString(json));
    }

    public static string EscapeJavascriptString(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        StringBuilder sb = new StringBuilder(text.Length + 16);
        foreach (char c in text)
        {
            switch (c)
            {
                case '\\': sb.Append("\\\\"); break;
                case '"': sb.Append("\\\""); break;
                case '\'': sb.Append("\\'"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                default:
                    if (c < ' ')
                    {
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        sb.Append(c);
                    }
                    break;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Undoes EscapeJavascriptString; a backslash before any other character keeps that character.
    /// </summary>
    public static string UnEscapeJavascriptString(string text)
    {
        if (string.IsNullOrEmpty(text) || text.IndexOf('\\') < 0)
        {
            return text;
        }
        StringBuilder sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c != '\\' || i + 1 == text.Length)
            {
                sb.Append(c);
                continue;
            }
            char next = text[++i];
            switch (next)
            {
                case 'n': sb.Append('\n'); break;
                case 'r': sb.Append('\r'); break;
                case 't': sb.Append('\t'); break;
                case 'b': sb.Append('\b'); break;
                case 'f': sb.Append('\f'); break;
                case 'u':
                    int code;
                    if (i + 4 < text.Length && int.TryParse(text.Substring(i + 1, 4), System.Globalization.NumberStyles.HexNumber, null, out code))
                    {
                        sb.Append((char)code);
                        i += 4;
                    }
                    else
                    {
                        sb.Append(next);
                    }
                    break;
                default: sb.Append(next); break;
            }
        }
        return sb.ToString();
    }
}
