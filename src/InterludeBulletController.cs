/*
 * A projectile on the interlude map. It finds its start and target points by casting rays from the
 * map camera onto the terrain, moves to the target, and destroys itself on arrival.
 */
using UnityEngine;

public class InterludeBulletController : Interlude3DObjController
{
    public float yOffset;

    public float range;

    private void Start()
    {
        // Only the first child is raised, so the visible part floats yOffset above the point being
        // moved.
        transform.GetChild(0).localPosition += Vector3.up * yOffset;
    }

    public void InitMapPos(Vector3 worldPos)
    {
        // Dropped to ground height before the camera ray is aimed through it.
        worldPos.y = 0;
        Ray ray = new Ray(WorldMapManager.Instance.mCamera.transform.position, worldPos - WorldMapManager.Instance.mCamera.transform.position);
        var hits = Physics.RaycastAll(ray, 5000f);
        
        foreach (var hit in hits)
        {
            if (hit.transform.CompareTag("Interlude") && hit.transform.gameObject.name == "Terrain")
            {
                var tres = hit.point;
                // Terrain points higher than clampValue.x are pulled to the clamp height and
                // depth.
                if (tres.y > InterludeRayShooter.clampValue.x)
                {
                    tres.y = InterludeRayShooter.clampValue.x;
                    tres.z = InterludeRayShooter.clampValue.y;
                }
                mapPos = WorldMapManager.Instance.bgParent.InverseTransformPoint(tres);
            }
        }
    }

    public void ShootTo(Vector3 realTargetPos)
    {
        transform.LookAt(realTargetPos);
        var dir = realTargetPos - transform.position;
        // Keeps the direction but sets the distance to range: from (0,0,0) toward (0,0,10) with
        // range 4, the point becomes (0,0,4).
        realTargetPos = transform.position + dir.normalized * range;

        Ray ray = new Ray(WorldMapManager.Instance.mCamera.transform.position, realTargetPos - WorldMapManager.Instance.mCamera.transform.position);
        var hits = Physics.RaycastAll(ray, 5000f);
        
        foreach (var hit in hits)
        {
            if (hit.transform.CompareTag("Interlude") && hit.transform.gameObject.name == "Terrain")
            {
                var tres = hit.point;
                if (tres.y > InterludeRayShooter.clampValue.x)
                {
                    tres.y = InterludeRayShooter.clampValue.x;
                    tres.z = InterludeRayShooter.clampValue.y;
                }
                
                // Disable is the move end callback, so the bullet is destroyed when it arrives;
                // with no terrain hit it never moves.
                MoveTo(tres, Disable);
            }
        }
    }

    public void Disable()
    {
        Destroy(gameObject);
    }
}
