using UnityEngine;

/// <summary>
/// Panel of the guild damage ranking activity. Its content is the view's; this opens it under the activity panel and closes it.
/// </summary>
public class GuildRankActCtr : MonoBehaviour
{
    public const string GUI_PATH = "guildRankActObj";

    public static GuildRankActCtr Create(GameObject parent)
    {
        GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
        NGUIUtility.SetParent(go, parent);
        return go.AddComponentIfNull<GuildRankActCtr>();
    }

    public void Close()
    {
        // Hidden first because Destroy only takes effect at the end of the frame.
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(false);
            GameObject.Destroy(this.gameObject);
        }
    }
}
