using UnityEngine;

/// <summary>
/// A group of fish swimming together along a path at a fixed depth; it is destroyed at the path's
/// end.
/// </summary>
public class FishGroup : MonoBehaviour
{
    public int fishId_;
    public float speed_ = 100f;
    // The depth the group takes up, so the next group is placed behind it.
    public float zSize_ = 10f;

    private Vector3[] path_;
    private int nextPoint_;
    private float depth_;
    private float speedRate_ = 1f;

    public void StartSwim(Vector3[] path, float depth, float speedRate)
    {
        path_ = path;
        depth_ = depth;
        speedRate_ = speedRate;
        nextPoint_ = 1;
        if (path_.Length > 0)
            transform.localPosition = AtDepth(transform.parent.InverseTransformPoint(path_[0]));
    }

    public float GetZSize()
    {
        return zSize_;
    }

    void Update()
    {
        if (path_ == null || FishManager.GetInstance().GetIsPause())
            return;

        if (nextPoint_ >= path_.Length)
        {
            Destroy(gameObject);
            return;
        }

        Vector3 target = AtDepth(transform.parent.InverseTransformPoint(path_[nextPoint_]));
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, speed_ * speedRate_ * Time.deltaTime);
        if (transform.localPosition == target)
            nextPoint_++;
    }

    private Vector3 AtDepth(Vector3 pos)
    {
        pos.z = depth_;
        return pos;
    }
}
