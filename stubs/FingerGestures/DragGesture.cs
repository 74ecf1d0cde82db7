// Stand-in for the FingerGestures plug-in's DragGesture (a drag event); no input is read.
using UnityEngine;

public class DragGesture
{
    // The screen movement since the last drag event.
    public Vector2 DeltaMove;
}
