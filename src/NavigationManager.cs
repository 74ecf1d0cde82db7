using UnityEngine;

/// <summary>
/// Opens pages by navigation path: each entry of the path opens in turn, "Panel/part/part": the
/// view Panel, then each part inside it, a plain name clicking the object of that name, a
/// "name(a,b)" calling the panel controller's method name with the arguments ("true" and "false" as
/// bools, the others as text; "name()" with none).
/// </summary>
public class NavigationManager
{
    private static NavigationManager instance_;

    public static NavigationManager Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new NavigationManager();
            }
            return instance_;
        }
    }

    public void OpenPage(JsonValue path)
    {
        if (path == null)
        {
            return;
        }
        for (int i = 0; i < path.GetLength(); i++)
        {
            OpenEntry(path.Get(i).GetString());
        }
    }

    private void OpenEntry(string entry)
    {
        string[] parts = entry.Split('/');
        GameObject panel = AssetBundleLoad.Instance.CreateGameObject(parts[0]);
        if (panel == null)
        {
            return;
        }
        for (int i = 1; i < parts.Length; i++)
        {
            string part = parts[i];
            int open = part.IndexOf('(');
            if (open > 0 && part.EndsWith(")"))
            {
                string inner = part.Substring(open + 1, part.Length - open - 2);
                object[] args = inner.Length == 0 ? new object[0] : System.Array.ConvertAll(inner.Split(','), Argument);
                LSharpBehavior behavior = panel.GetComponent<LSharpBehavior>();
                if (behavior != null)
                {
                    behavior.CallMethod(part.Substring(0, open), args);
                }
                continue;
            }
            GameObject target = FindObjBJUtility.FindChild(panel, part);
            if (target == null)
            {
                BJDebug.LogWarning("NavigationManager: no " + part + " in " + parts[0]);
                return;
            }
            UIEventListener listener = target.GetComponent<UIEventListener>();
            if (listener != null && listener.onClick != null)
            {
                listener.onClick(target);
            }
        }
    }

    private static object Argument(string text)
    {
        bool flag;
        return bool.TryParse(text, out flag) ? (object)flag : text;
    }
}
