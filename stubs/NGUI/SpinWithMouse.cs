// Stand-in for NGUI's SpinWithMouse (turns a model by dragging); no input is read.
using UnityEngine;

public class SpinWithMouse : MonoBehaviour
{
}
