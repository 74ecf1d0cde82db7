// Stand-in for NGUI's UIToggledObjects.
using System.Collections.Generic;
using UnityEngine;

// Shows the activate list and hides the deactivate list while the toggle on the same object is on,
// and the reverse while it is off.
public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();
    public List<GameObject> deactivate = new List<GameObject>();

    protected void Awake()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
    }

    public void Toggle()
    {
        bool val = UIToggle.current.value;
        foreach (GameObject go in activate)
        {
            if (go != null) go.SetActive(val);
        }
        foreach (GameObject go in deactivate)
        {
            if (go != null) go.SetActive(!val);
        }
    }
}
