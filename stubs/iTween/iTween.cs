// Stand-in for the iTween plug-in.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// MoveTo and RotateTo add an iTween to the object that, once its "time" is up, sets the world
// position or Euler rotation; Pause and Resume hold and free all of them. Paths are followed in
// straight lines between their points; nothing is drawn.
public class iTween : MonoBehaviour
{
    static readonly List<iTween> tweens = new List<iTween>();

    Hashtable args;
    bool rotate;
    float elapsed;
    bool paused;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true);
    }

    static void Launch(GameObject target, Hashtable args, bool rotate)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.rotate = rotate;
        tweens.Add(tween);
    }

    public static void Pause()
    {
        foreach (iTween tween in tweens) tween.paused = true;
    }

    public static void Resume()
    {
        foreach (iTween tween in tweens) tween.paused = false;
    }

    protected void Update()
    {
        if (paused) return;
        elapsed += Time.deltaTime;
        float time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        if (elapsed < time) return;
        if (rotate) transform.eulerAngles = (Vector3)args["rotation"];
        else transform.position = (Vector3)args["position"];
        Destroy(this);
    }

    protected void OnDestroy()
    {
        tweens.Remove(this);
    }

    public static Vector3 PointOnPath(Transform[] path, float percent)
    {
        if (path.Length == 1) return path[0].position;
        float at = Mathf.Clamp01(percent) * (path.Length - 1);
        int i = Mathf.Min((int)at, path.Length - 2);
        return Vector3.Lerp(path[i].position, path[i + 1].position, at - i);
    }

    public static void PutOnPath(Transform target, Transform[] path, float percent)
    {
        target.position = PointOnPath(path, percent);
    }

    public static void PutOnPath(GameObject target, Transform[] path, float percent)
    {
        target.transform.position = PointOnPath(path, percent);
    }

    public static void DrawPath(Transform[] path, Color color)
    {
    }
}
