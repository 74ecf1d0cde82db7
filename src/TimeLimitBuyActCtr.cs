using UnityEngine;

/// <summary>
/// Panel of the time-limited purchase activity. Its content is the view's; this opens it under the activity panel and closes it.
/// </summary>
public class TimeLimitBuyActCtr : MonoBehaviour
{
    public const string GUI_PATH = "timeLimitBuyActObj";

    public static TimeLimitBuyActCtr Create(GameObject parent)
    {
        GameObject go = AssetBundleLoad.Instance.CreateGameObject(GUI_PATH);
        NGUIUtility.SetParent(go, parent);
        return go.AddComponentIfNull<TimeLimitBuyActCtr>();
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
