// Stand-in for NGUI's TweenPosition: ends by setting the local position.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void SetValue(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}
