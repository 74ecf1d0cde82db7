/*
 * Loading overlay created from a Resources prefab. It starts fully transparent, and after
 * lazyShowTime real seconds it moves under the UI anchor and restores its alpha to reveal an
 * indicator and a flip-book rabbit sprite. Start hides everything and launches the delay
 * coroutine, Update cycles the rabbit frames, and End detaches and destroys the overlay.
 */
using System.Collections;
using UnityEngine;

public class LoadingMaskLayerController : MonoBehaviour
{
    private const string RABBIT_SPR_FORMAT_NAME = "img_{0}";

    public float lazyShowTime;

    public GameObject indicatorObj;

    public UISprite rabbitSpr;

    private float originAlpha;
    private UIPanel panel_;

    public static LoadingMaskLayerController Create()
    {
        var prefabRes = Resources.Load("Prefab/LoadingMaskLayer") as GameObject;

        var newPrefab = Instantiate(prefabRes);

        return newPrefab.GetComponent<LoadingMaskLayerController>();
    }

    void Start()
    {
        NGUIUtility.SetSprite(string.Format(RABBIT_SPR_FORMAT_NAME, "01"), rabbitSpr.transform);

        panel_ = gameObject.GetComponent<UIPanel>();

        // The panel's authored alpha is saved here for ShowIndicator to restore, so ShowIndicator
        // depends on Start having run.
        originAlpha = panel_.alpha;

        panel_.alpha = 0;

        indicatorObj.SetActive(false);
        rabbitSpr.gameObject.SetActive(false);

        var angles = transform.localEulerAngles;

        angles.x = 0;

        transform.localEulerAngles = angles;

        var position = panel_.transform.position;

        position.z = UIManager.GetInstance().GetMaxWorldZ();

        panel_.transform.position = position;

        StartCoroutine(DelayFinish());
    }

    private int i = 1;
    private float timeOffset;
    private float refreshTime = 0.1f;

    void Update()
    {
        if (timeOffset < refreshTime)
        {
            timeOffset += Time.deltaTime;
        }
        else
        {
            // Frames step through the odd numbers 01, 03 ... 23 and then wrap to 01, one step
            // roughly every 0.1 seconds; D2 pads 3 to "03".
            if (i >= 23)
                i = 1;
            else
                i += 2;

            NGUIUtility.SetSprite(string.Format(RABBIT_SPR_FORMAT_NAME, i.ToString("D2")), rabbitSpr.transform);
            rabbitSpr.MakePixelPerfect();

            timeOffset = 0;
        }
    }

    IEnumerator DelayFinish()
    {
        // realtimeSinceStartup keeps the delay counting even when Time.timeScale is 0.
        var startTime = Time.realtimeSinceStartup;

        while (true)
        {
            yield return 1;

            if (Time.realtimeSinceStartup - startTime > lazyShowTime)
            {
                ShowIndicator();
                break;
            }
        }
    }

    public void ShowIndicator()
    {
        // Without a UI anchor the overlay stays invisible, and because the coroutine has already
        // stopped, nothing retries.
        if (UIManager.GetInstance() == null || UIManager.GetInstance().GetUIAnchor() == null)
        {
            return;
        }

		NGUIUtility.SetParent(gameObject, UIManager.GetInstance().GetUIAnchor());


        panel_.alpha = originAlpha;
        indicatorObj.SetActive(true);
        rabbitSpr.gameObject.SetActive(true);
    }

    public void End()
    {
        transform.parent = null;

        Destroy(gameObject);
    }
}
