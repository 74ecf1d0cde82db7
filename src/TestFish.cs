/*
 * Component holding a scene id that defaults to 4 and a flag set in Awake; Start only checks that
 * flag.
 */
using UnityEngine;

public class TestFish : MonoBehaviour
{
    private bool isLoadHere = false;
    public int sceneId = 4;
    public TestFish()
    {
    }

    public void Awake()
    {
        isLoadHere = true;
    }


    public void Start()
    {
        if (isLoadHere == false)
        {
            return;
        }
    }

    private static string kStandardDateStr = "01/01/1970 08:00:00";
}
