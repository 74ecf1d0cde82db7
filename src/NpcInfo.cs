/*
 * Holds one NPC's configuration parsed from JSON and answers placement and visibility questions
 * about it. Until Init runs, the position is zero and IsShow returns false, since the show list is
 * empty.
 */
using UnityEngine;
using Elvevex;
using System.Collections.Generic;

public class NpcInfo {
    public string npcName;
    public int id;
    public Vector2 npcPos;
    public string modelName;
    public float rotation;
    public string funcName;
    public string funcDescKey;
    public int jumpId;
    public int modelId = 70001;

    List<int> npcShowList = new List<int>();

    public void Init(JsonValue infoJson) {
		modelId = infoJson.Get("modelId").GetInt();
        npcName = infoJson.Get("npcName").GetString();
        id = infoJson.Get("id").GetInt();
        funcDescKey = infoJson.Get("funcDesc").GetString();

        // initPos is a string holding escaped JSON with x and y, so it is unescaped and parsed a
        // second time before reading.
        JsonValue npcPosJson = BJUtility.ToJsonValue(JsonUtility.UnEscapeJavascriptString(infoJson.Get("initPos").GetString()));
        npcPos.x = npcPosJson.Get("x").GetFloat();
        npcPos.y = npcPosJson.Get("y").GetFloat();

        modelName = infoJson.Get("modelName").GetString();
        rotation = infoJson.Get("defRotation").GetFloat();
        funcName = infoJson.Get("funcName").GetString();

        jumpId = infoJson.Get("jumpId").GetInt();

        npcShowList = InitShowList(infoJson.Get("isShow").GetString());
    }

    /// <summary>
    /// Returns unscaled map coordinates; PlayerLocalCtrl doubles z itself before comparing against
    /// a placed NPC.
    /// </summary>
    public Vector3 GetNpcWorldPos() {
        return new Vector3(npcPos.x, 0, npcPos.y);
    }

    /// <summary>
    /// This is a half-unit step in the facing direction: rotation 0 gives (0, 0, 0.5), and rotation
    /// 90 gives about (0.5, 0, 0).
    /// </summary>
    public Vector3 GetNpcPosOffset() {
        float angel = rotation;
        float offsetX = 0.5f * Mathf.Sin(angel * Mathf.PI / 180);
        float offsetZ = 0.5f * Mathf.Cos(angel * Mathf.PI / 180);

        return new Vector3(offsetX, 0, offsetZ);
    }

    List<int> InitShowList(string JsonStr) {
        List<int> list = new List<int>();
        JsonValue listJson = JsonUtility.ToObjectFromJS(JsonStr);
        for (int i = 0; i < listJson.GetLength(); i++) {
            list.Add(listJson.Get(i).GetInt());
        }
        return list;
    }

    /// <summary>
    /// A list holding only 0 shows the NPC in every case. Otherwise mainlineId must be listed, so
    /// with [3, 5] id 5 shows and the default -1 does not.
    /// </summary>
    public bool IsShow(int mainlineId = -1) {
        if (npcShowList.Count == 1 && npcShowList[0] == 0)
            return true;
        if (npcShowList.Contains(mainlineId))
            return true;
        return false;
    }
}
