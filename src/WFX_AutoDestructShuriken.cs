/*
 * Checks every 0.1 seconds while enabled. Once the particle system and its children are no longer
 * alive, it deactivates the object if OnlyDeactivate is set and destroys it otherwise.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class WFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        // Restarted on every enable, so a deactivated object is checked again when reused.
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (GetComponent<ParticleSystem>().IsAlive(true))
                continue;

            if (OnlyDeactivate)
            {
                gameObject.SetActive(false);
            }
            else
                Destroy(gameObject);
            break;
        }
    }
}
