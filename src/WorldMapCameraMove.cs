/*
 * Keeps the map camera over the player while stopping at the map edges. Start measures the plane
 * and the camera's half view. Update follows each axis only while the view stays inside the map.
 */
using Elvevex;
using UnityEngine;
public class WorldMapCameraMove : MonoBehaviour
{
    public GameObject player;
    public GameObject plane;
    private float y;

    private float mapWidth;
    private float mapHeight;
    private float halfCameraWidth;
    private float halfCameraHeight;

    private Vector4 mapBorder = Vector4.zero;//平面地图四个边界
    private Vector4 cameraBorder = Vector4.zero;//现在摄像机视野四个边界

    // Use this for initialization
    void Start()
    {
        y = this.transform.position.y;
        float leftRightMeshWidth = plane.GetComponent<MeshFilter>().mesh.bounds.size.x;
        float topBottomMeshWidth = plane.GetComponent<MeshFilter>().mesh.bounds.size.z;
        float leftRightScale = plane.transform.localScale.x;
        float topBottomScale = plane.transform.localScale.z;
        float leftRightWidth = leftRightMeshWidth * leftRightScale;
        float topBottomWidth = topBottomMeshWidth * topBottomScale;
        // Borders are top z, bottom z, left x and right x, measured around the origin from the
        // plane's mesh size times its scale.
        mapBorder = new Vector4(topBottomWidth / 2, -topBottomWidth / 2, -leftRightWidth / 2, leftRightWidth / 2);
        Vector3 pos1 = this.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(1, 1, 0));
        Vector3 pos2 = this.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
        // Half the view size is the distance from the viewport centre to its top-right corner,
        // both projected at depth 0.
        halfCameraWidth = pos1.x - pos2.x;
        halfCameraHeight = pos1.z - pos2.z;

        // The half diagonal is passed to WorldMapManager.SetActiveOffset; half sizes 8 and 6 give
        // 10.
        float range = Mathf.Sqrt(halfCameraWidth * halfCameraWidth + halfCameraHeight * halfCameraHeight);
        WorldMapManager.Instance.SetActiveOffset(range);
    }

    // Update is called once per frame
    void Update()
    {
        // Each axis follows the player only when the player is farther than half a view from both
        // borders on that axis. With top border 50, half height 6 and player z 47, z stays where
        // it is. Height stays at the value read in Start.
        Vector3 camera = player.transform.position;
        Vector3 newCmera = this.transform.position;
        camera.y = y;


        //受视野限制，视野边界恰好和地图边界紧贴
        //固定视野边界
        if (Mathf.Abs(mapBorder.x - camera.z) > halfCameraHeight &&
            Mathf.Abs(mapBorder.y - camera.z) > halfCameraHeight)
        {
            newCmera = new Vector3(newCmera.x, y, camera.z);
        }
        if (Mathf.Abs(mapBorder.z - camera.x) > halfCameraWidth &&
            Mathf.Abs(mapBorder.w - camera.x) > halfCameraWidth)
        {
            newCmera = new Vector3(camera.x, y, newCmera.z);
        }

        this.transform.position = newCmera;
    }
}
