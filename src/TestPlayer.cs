using UnityEngine;

public class TestPlayer : MonoBehaviour {

    private Vector3 pos;
    public float waitTime = 0.5f;
    public float speed = 0.5f;
    // Use this for initialization
    void Start () {
        pos = transform.localPosition;
        GetComponentInChildren<Animator>().SetTrigger("run");

    }
	
	// Update is called once per frame
	void Update () {
        // This adds speed every frame, so the run speed follows the frame rate.
        pos.z += speed;
        transform.localPosition = pos;
    }
}
