/*
 * Holds one marriage task's id, target and type, read from a JSON entry by Init.
 */
using UnityEngine;

public class MarriedTaskConfig
{

    public int id_ { get; set; }
    public int target_ { get; set; }
    public int type_ { get; set; }

    public void Init(JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        target_ = json.Get("target").GetInt();
        type_ = json.Get("type").GetInt();
    }

}
