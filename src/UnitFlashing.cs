using UnityEngine;

/// <summary>
/// The flashing plate shown under a selected building, sized to its footprint.
/// </summary>
public class UnitFlashing : MonoBehaviour
{
    public void Init(float row, float col)
    {
        transform.localScale = new Vector3(col, transform.localScale.y, row);
        SwitchOff();
    }

    public void SwitchOn()
    {
        gameObject.SetActive(true);
    }

    public void SwitchOff()
    {
        gameObject.SetActive(false);
    }
}
