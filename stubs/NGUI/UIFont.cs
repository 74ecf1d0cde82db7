// Stand-in for NGUI's UIFont (a bitmap font asset); nothing is drawn with it.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
