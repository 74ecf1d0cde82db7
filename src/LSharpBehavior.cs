using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The view side of a controller. It names the controller class (className, e.g. "Base.ConfirmDlg"),
/// builds it with itself as the only argument, and passes the engine's Awake, Start and OnDestroy on
/// to the controller's methods of those names. The controller reads the view through the named
/// records: GetCtrl gives the record's GameObject, GetLabel, GetSprite... its component of that type.
/// </summary>
public class LSharpBehavior : MonoBehaviour
{
    public string className;
    public List<LSharpRecord> records = new List<LSharpRecord>();

    private object controller_;
    private Dictionary<string, LSharpRecord> recordMap_;
    private Dictionary<string, BJLanguageTextPair> textPairs_ = new Dictionary<string, BJLanguageTextPair>();

    private void Awake()
    {
        CallController("Awake");
    }

    private void Start()
    {
        CallController("Start");
    }

    private void OnDestroy()
    {
        // A controller that was never built has nothing to let go.
        if (controller_ != null)
        {
            CallOn(controller_, "OnDestroy", new object[0]);
        }
    }

    /// <summary>
    /// The controller, built on first use: Awake builds it, and so does a GetControllerObj on a view
    /// that has not woken yet (an inactive copy).
    /// </summary>
    internal object GetController()
    {
        if (controller_ == null && !string.IsNullOrEmpty(className))
        {
            Type type = Type.GetType(className);
            if (type == null)
            {
                BJDebug.LogError("LSharpBehavior " + name + ": no controller class " + className);
                return null;
            }
            controller_ = Activator.CreateInstance(type, new object[] { this });
        }
        return controller_;
    }

    internal void SetController(object controller)
    {
        controller_ = controller;
    }

    private void CallController(string methodName)
    {
        object controller = GetController();
        if (controller != null)
        {
            CallOn(controller, methodName, new object[0]);
        }
    }

    /// <summary>
    /// Calls the controller's method of that name with the arguments (missing optional parameters
    /// take their defaults); when the controller has none, the method of this behaviour.
    /// </summary>
    public void CallMethod(string methodName, params object[] args)
    {
        object controller = GetController();
        if (controller != null && CallOn(controller, methodName, args))
        {
            return;
        }
        if (!CallOn(this, methodName, args))
        {
            BJDebug.LogError("LSharpBehavior " + name + ": no method " + methodName);
        }
    }

    internal static bool CallOn(object target, string methodName, object[] args)
    {
        foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (m.Name != methodName)
            {
                continue;
            }
            ParameterInfo[] ps = m.GetParameters();
            if (args.Length > ps.Length)
            {
                continue;
            }
            object[] call = new object[ps.Length];
            bool fits = true;
            for (int i = 0; i < ps.Length && fits; i++)
            {
                if (i < args.Length)
                {
                    call[i] = args[i];
                    fits = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                }
                else
                {
                    call[i] = ps[i].DefaultValue;
                    fits = ps[i].HasDefaultValue;
                }
            }
            if (fits)
            {
                m.Invoke(target, call);
                return true;
            }
        }
        return false;
    }

    private void MapRecords()
    {
        if (recordMap_ == null)
        {
            recordMap_ = new Dictionary<string, LSharpRecord>();
            foreach (LSharpRecord r in records)
            {
                recordMap_[r.name] = r;
            }
        }
    }

    private LSharpRecord GetRecord(string recordName)
    {
        MapRecords();
        LSharpRecord record;
        if (!recordMap_.TryGetValue(recordName, out record))
        {
            BJDebug.LogWarning("LSharpBehavior " + name + ": no record " + recordName);
        }
        return record;
    }

    /// <summary>
    /// Records the objects under root by their names: root itself and its children, all levels down
    /// when recursive. A name already recorded keeps its object unless that object is gone.
    /// </summary>
    public void RecordUI(Transform root, bool recursive)
    {
        MapRecords();
        AddRecord(root);
        foreach (Transform child in root)
        {
            if (recursive)
            {
                RecordUI(child, true);
            }
            else
            {
                AddRecord(child);
            }
        }
    }

    private void AddRecord(Transform t)
    {
        LSharpRecord record;
        if (recordMap_.TryGetValue(t.name, out record) && record.obj != null)
        {
            return;
        }
        record = new LSharpRecord();
        record.name = t.name;
        record.obj = t.gameObject;
        records.Add(record);
        recordMap_[t.name] = record;
    }

    public GameObject GetCtrl(string recordName)
    {
        LSharpRecord record = GetRecord(recordName);
        if (record == null || record.obj == null)
        {
            return null;
        }
        Component c = record.obj as Component;
        return c != null ? c.gameObject : record.obj as GameObject;
    }

    private T Get<T>(string recordName) where T : Component
    {
        LSharpRecord record = GetRecord(recordName);
        if (record == null || record.obj == null)
        {
            return null;
        }
        T t = record.obj as T;
        if (t != null)
        {
            return t;
        }
        GameObject go = GetCtrl(recordName);
        return go.GetComponent<T>();
    }

    public UILabel GetLabel(string recordName)
    {
        return Get<UILabel>(recordName);
    }

    public UISprite GetSprite(string recordName)
    {
        return Get<UISprite>(recordName);
    }

    public UIGrid GetGrid(string recordName)
    {
        return Get<UIGrid>(recordName);
    }

    public UITable GetTabel(string recordName)
    {
        return Get<UITable>(recordName);
    }

    public UIWidget GetWidget(string recordName)
    {
        return Get<UIWidget>(recordName);
    }

    public UITexture GetTexture(string recordName)
    {
        return Get<UITexture>(recordName);
    }

    public UISlider GetSlider(string recordName)
    {
        return Get<UISlider>(recordName);
    }

    public UIInput GetUIInput(string recordName)
    {
        return Get<UIInput>(recordName);
    }

    public UIPanel GetPanel(string recordName)
    {
        return Get<UIPanel>(recordName);
    }

    /// <summary>
    /// The record's label paired with the record's key (its name when the key is empty). The pair is
    /// made once, so a key set on it stays.
    /// </summary>
    public BJLanguageTextPair GetTextPair(string recordName)
    {
        BJLanguageTextPair pair;
        if (!textPairs_.TryGetValue(recordName, out pair))
        {
            LSharpRecord record = GetRecord(recordName);
            if (record == null)
            {
                return null;
            }
            pair = new BJLanguageTextPair();
            pair.key = string.IsNullOrEmpty(record.key) ? recordName : record.key;
            pair.label = GetLabel(recordName);
            textPairs_[recordName] = pair;
        }
        return pair;
    }

    public int GetInt(string recordName)
    {
        LSharpRecord record = GetRecord(recordName);
        return record == null ? 0 : (int)record.value;
    }

    public float GetFloat(string recordName)
    {
        LSharpRecord record = GetRecord(recordName);
        return record == null ? 0f : record.value;
    }

    public new void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }

    public new void DestroyImmediate(Object obj)
    {
        Object.DestroyImmediate(obj);
    }
}
