// Stand-in for NGUI's UIRoot: keeps its scaling style.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Constrained }

    public Scaling scalingStyle = Scaling.Constrained;
}
