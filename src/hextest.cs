/*
 * Draws two blue hexagon gizmos one unit apart on x, each as six spokes from the centre to the
 * corners.
 */
using UnityEngine;

public class hextest : MonoBehaviour {
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        DrawHex(Vector3.zero);
        DrawHex(new Vector3(1, 0, 0));
    }

    private void DrawHex(Vector3 pos)
    {
        // With s = 0.5, r is 0.25 and w is about 0.433, so each corner sits s from the centre and
        // the hexagon points along z.
        float s = 0.5f;
        float r = s * 0.5f;
        float w = Mathf.Sqrt(3f) / 2 * s;    //w是边心距，就是短的那个边的值  

        Gizmos.DrawLine(pos, pos + new Vector3(0, 0, s));
        Gizmos.DrawLine(pos, pos + new Vector3(0, 0, -s));
        Gizmos.DrawLine(pos, pos + new Vector3(w, 0, r));
        Gizmos.DrawLine(pos, pos + new Vector3(w, 0, -r));
        Gizmos.DrawLine(pos, pos + new Vector3(-w, 0, r));
        Gizmos.DrawLine(pos, pos + new Vector3(-w, 0, -r));
    }
}
