/*
 * A net spawned at a bullet's position. It collects each fish whose collider touches its trigger,
 * computes catches once after a few frames, then regenerates FishManager's check value, saves the
 * session, and destroys itself when its animation stops. Fish that enter after that single
 * computation are recorded but never tested.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoidFuncType = SystemDelegate.VoidFuncType;

public class FishNet : MonoBehaviour {
    private FishCannonConfig fishCannonConfig_;

    private FishBullet fishBullet_ = null;

    /// <summary>
    /// Keyed by GameObject, so a fish hit through both its own collider and a child collider is
    /// held once.
    /// </summary>
    private Dictionary<GameObject, Fish> fishMap_ = new Dictionary<GameObject, Fish>(GameObjectComparer.Default);

    public Animation netAnim;

    private bool isCatch_ = false;

    public AudioClip netAudioClip = null;

    public static FishNet Create(GameObject preFishNet, FishBullet bulletObj) {
        GameObject obj = GameObject.Instantiate(preFishNet);
        FishNet net = obj.GetComponent<FishNet>();
        net.Init(bulletObj);

        return net;
    }

    /// <summary>
    /// The target scale is taken before reparenting because setting parent keeps the world scale
    /// and changes localScale; assigning it afterwards gives the prefab scale times netScale_ under
    /// the tool holder.
    /// </summary>
    void Init(FishBullet fishBullet) {
        fishBullet_ = fishBullet;

        fishCannonConfig_ = FishManager.GetInstance().GetFishCannonConfig();//炮台配置信息

        Vector3 targetScale = transform.localScale * fishCannonConfig_.netScale_;//鱼的网的大小信息
        transform.parent = FishManager.GetInstance().GetToolHolder();

        transform.localScale = targetScale;
        transform.position = fishBullet.transform.position;
        transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        AudioManager.GetInstance().PlaySound(netAudioClip);//播放抛网的声音

        StartCoroutine(Control());//启动控制 fish
    }

    /// <summary>
    /// A tagged collider counts, as does one whose direct parent is tagged; deeper children are not
    /// found.
    /// </summary>
    public void OnTriggerEnter(Collider collision) {
        GameObject fishObj = null;
        if (collision.gameObject.CompareTag("fish"))
            fishObj = collision.gameObject;
        else if (collision.transform.parent != null && collision.transform.parent.gameObject.CompareTag("fish"))
            fishObj = collision.transform.parent.gameObject;

        if (null != fishObj) {
            Fish fish = fishObj.GetComponent<Fish>();

            fishMap_[fishObj] = fish;
        }
    }
    //渔网动画的播放
    public IEnumerator Control() {
        // waitting for start anim
        yield return 2;
        isCatch_ = true;

        // With no fish collected after the first one-frame wait, two more frames let late triggers
        // register.
        if (fishMap_.Count == 0) {
            yield return 0;
            yield return 0;//如果抛下去的网没有鱼，再多等待两帧
        }

        ComputeNetFish();//计算网住的鱼，渔网的原理，先广撒网，然后再计算捞住的鱼

        // Catches may change the session data, so the check value is regenerated here before the
        // next Update check.
        FishManager.GetInstance().GenCheckValue();
        FishManager.GetInstance().Save();

        while (netAnim.IsPlaying(this.netAnim.clip.name)) {
            yield return 0;
            yield return 0;
        }

        Destroy(gameObject);
    }

    public float GetNetPro(){
        return fishCannonConfig_.caughtRate_;
    }

    //计算渔网网住的鱼
    private void ComputeNetFish() {
        // Fish already caught, for example by another net, are skipped.
        foreach (Fish fish in fishMap_.Values) {//遍历鱼
            if (fish.IsCaught())//如果鱼已经被捞住，跳过
                continue;
            fish.ComputeCatch(this);//计算与渔网的碰撞，确定是否捞住
        }
    }
}
