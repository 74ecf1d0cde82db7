using UnityEngine;

/// <summary>
/// One fish: a net that touches it catches it with the net's rate, lowered by the scene's damp as
/// the score grows. A caught fish counts for the session and goes away.
/// </summary>
public class Fish : MonoBehaviour
{
    public int id_;

    private bool isCaught_ = false;

    public bool IsCaught()
    {
        return isCaught_;
    }

    public void ComputeCatch(FishNet net)
    {
        float rate = Mathf.Min(net.GetNetPro(), FishManager.GetInstance().GetSceneRate());
        if (Random.value >= rate)
            return;

        isCaught_ = true;
        FishManager.GetInstance().CaughtFish(this);
        Destroy(gameObject);
    }
}
