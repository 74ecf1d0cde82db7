using UnityEngine;

/// <summary>
/// The fishing scene's cannon: a tap fires a bullet from the cannon toward the tapped point while
/// the session runs and has bullets left; a bullet that finds no fish is gone after its life time.
/// </summary>
public class FishCannon : MonoBehaviour
{
    public GameObject preBullet;
    public float bulletLifeTime = 2f;

    void Update()
    {
        FishManager manager = FishManager.GetInstance();
        if (!Input.GetMouseButtonDown(0) || manager.GetIsPause() || manager.GetFishInfo().GetRemainBullet() <= 0)
            return;

        Vector3 target = manager.GetCamera().ScreenToWorldPoint(Input.mousePosition);
        Vector3 dir = target - transform.position;
        GameObject bullet = Instantiate(preBullet);
        bullet.transform.parent = manager.GetToolHolder();
        bullet.transform.position = transform.position;
        // The bullet flies along its up axis.
        bullet.transform.rotation = Quaternion.Euler(0, 0, -Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg);
        Destroy(bullet, bulletLifeTime);
        manager.Shoot();
    }
}
