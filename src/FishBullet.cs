using UnityEngine;

/// <summary>
/// A cannon shot: flies straight up its own axis and casts a net where it first touches a fish.
/// </summary>
public class FishBullet : MonoBehaviour
{
    public GameObject preFishNet;
    public float speed = 600f;

    void Update()
    {
        if (FishManager.GetInstance().GetIsPause())
            return;
        transform.position += transform.up * speed * Time.deltaTime;
    }

    public void OnTriggerEnter(Collider collision)
    {
        if (!collision.gameObject.CompareTag("fish") && (collision.transform.parent == null || !collision.transform.parent.gameObject.CompareTag("fish")))
            return;

        FishNet.Create(preFishNet, this);
        Destroy(gameObject);
    }
}
