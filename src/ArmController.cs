/*
 * Turns a drag on this handle into a pull: a drag strong enough along dir starts a swing animation
 * and fires the callback. Update then swings the handle down and back. isWheelPlaying locks out
 * new pulls until SetIsWheelPlaying is called and one more second passes.
 */
using UnityEngine;
using SystemDelegate;

public class ArmController : MonoBehaviour
{
	/* 转动方向 */
	public Vector2 dir;
	//点击灵敏度
	public float threshold;
	//是否被按下
	private bool isPressed;
	//转盘是否在播放动画
	private bool isWheelPlaying;
	//手柄是否在播放动画
	private bool isPlaying;
	private bool isBack;
	//手柄旋转角度
	private float rot = 20f;
	private GoDelegate callback_;

	void OnPress(bool isPress)
	{
		isPressed = isPress;
	}

	void OnDrag(Vector2 delta)
	{
		if (isPressed)
		{
			// Delta is scaled per axis by dir, so only movement along dir counts, and the squared
			// lengths are compared; e.g. dir (0,1), threshold 10, delta (50,5) gives 25 < 100, so
			// nothing fires.
			if (new Vector2(dir.x * delta.x, dir.y * delta.y).sqrMagnitude > threshold * threshold && isWheelPlaying == false && isPlaying == false)
			{
				isWheelPlaying = true;
				PlayAnimation();
				if (callback_ != null)
					callback_(null);
				// Clearing isPressed means one press can fire at most once, even while the drag
				// goes on.
				isPressed = false;
			}
		}
	}

	void Update()
	{
		//手柄播放动画
		if (isPlaying)
		{
			//回退
			if (isBack)
			{
				// The handle returns from -70 to 20 in steps of 2, one step per frame (45 frames),
				// and then the animation ends.
				if (rot < 20)
				{
					rot += 2;
					gameObject.transform.localRotation = Quaternion.Euler(new Vector3(rot, 0, 90));
				}
				else
				{
					isPlaying = false;
					isBack = false;
				}
			}
			else
			{
				if (rot > -70)
				{
					rot -= 2;
					gameObject.transform.localRotation = Quaternion.Euler(new Vector3(rot, 0, 90));
				}
				else
				{
					isBack = true;
				}
			}
		}
	}

    public void SetIsWheelPlaying()
    {
        // The wheel lock lasts until this call plus one second.
        Invoke("InvokeSetIsWheelPlaying", 1f);
    }

    private void InvokeSetIsWheelPlaying()
    {
        isWheelPlaying = false;
    }

	void PlayAnimation()
	{
		isPlaying = true;
	}

	public void SetDelegate(GoDelegate callback)
	{
		callback_ = callback;
	}
}
