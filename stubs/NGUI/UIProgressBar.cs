// Stand-in for NGUI's UIProgressBar (the base of its scroll bars).
using UnityEngine;

// Keeps its value, 0 to 1.
public class UIProgressBar : MonoBehaviour
{
    public float value;
}
