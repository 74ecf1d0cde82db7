/*
 * Start schedules Jump after waiTime seconds; Jump triggers run, tweens the local position to a
 * fixed point over runtime seconds and schedules Reset to trigger stand when that time ends.
 * Invoke finds both by name string.
 */
using Holoville.HOTween;
using Stage;
using UnityEngine;

public class TestRotation : MonoBehaviour
{
    private Animator anim;
    private bool IsPlaying = false;
    private Vector3 pos;
    public float waiTime = 3;
    public float rotationTime = 1;
    public float runtime = 1.2f;

    // Use this for initialization
    void Start ()
    {
        anim = gameObject.GetComponent<Animator>();
        Invoke("Jump",waiTime);
    }

    void Update()
    {

    }

    private void Jump()
    {
        anim.SetTrigger("run");
        HOTween.To(gameObject.transform, runtime, new TweenParms().Prop("localPosition", new Vector3(23.986f,-0.313f,-4.619f))).Play();
        Invoke("Reset",runtime);
    }

    private void Reset()
    {
        anim.SetTrigger("stand");
    }
}
