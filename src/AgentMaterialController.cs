/*
 * Fades every renderer under this object out and back in by cloning materials, switching their
 * blend factors and setting the alpha of their _Color and _TintColor properties. Dead starts
 * either an instant fade or a timed one, and Update then lowers alpha from 1 toward 0 over time
 * seconds. When alpha reaches zero, SetAlpha calls Restore to put back the opaque blend values and
 * full alpha, then deactivates the object, so a faded agent ends hidden but already reset for its
 * next use.
 */
using UnityEngine;

public class AgentMaterialController : MonoBehaviour
{

    protected float flowTime;

    /// <summary>
    /// Renderers of this object and its children, filled in Awake and fetched again by every
    /// ChangeShader call.
    /// </summary>
    protected Renderer[] allRenders;

    protected Color tmpColor;

    /// <summary>
    /// Fade length in seconds used by Update; with time 2, alpha is 0.5 after one second.
    /// </summary>
    public float time = 1;

    /// <summary>
    /// False only while a timed fade is running; Update does nothing while it is true.
    /// </summary>
    protected bool isFinish = true;

    void Awake()
    {
        LoadRender();
    }    

    void Start()
    {

    }

    [ContextMenu("TestDead")]
    public void TestDead()
    {
        Dead();
    }

    /// <summary>
    /// 死亡（自然过度，会调用到Restore）
    /// </summary>
    public void Dead()
    {
        Dead(false);
    }

    /// <summary>
    /// 死亡
    /// </summary>
    /// <param name="isRightNow">是否立刻消掉</param>
    public void Dead(bool isRightNow)
    {        
        ChangeShader(true);
        if (isRightNow)
        {
            // SetAlpha(0) calls Restore and then deactivates the object, so the instant path ends
            // with the object inactive, at alpha 1 and with the restore blend values.
            isFinish = true;
            SetAlpha(0);
            flowTime = time + 1;
        }
        else
        {
            isFinish = false;
            SetAlpha(1);
            flowTime = 0f;
        }
    }

    /// <summary>
    /// 恢复
    /// </summary>
    public void Restore()
    {
        ChangeShader(false);        
        SetAlpha(1f);
        isFinish = true;
    }

    public void SetAlpha(float a)
    {
        a = Mathf.Clamp01(a);
        foreach (Renderer r in allRenders)
        {
            if (r == null)
            {
                continue;
            }
            for (int i = 0; i < r.materials.Length; i++)
            {
                if (r.materials[i].HasProperty("_Color"))
                {
                    // _Color alpha gets a in full and _TintColor alpha gets half of it, so a of
                    // 0.8 gives 0.8 and 0.4.
                    tmpColor = r.materials[i].color;
                    tmpColor.a = a;
                    r.materials[i].color = tmpColor;
                }
                if (r.materials[i].HasProperty("_TintColor"))
                {
                    tmpColor = r.materials[i].GetColor("_TintColor");
                    tmpColor.a = a / 2;
                    r.materials[i].SetColor("_TintColor", tmpColor);
                }
            }
        }
        // Near-zero alpha counts as fully faded. Restore calls SetAlpha(1), which briefly
        // reactivates the object before the SetActive(false) below hides it again.
        if (a <= 0.001f)
        {
            Restore();
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    public void SetColor(Color color)
    {
        foreach (Renderer r in allRenders)
        {
            if (r == null)
            {
                continue;
            }
            r.material.color = color;
        }
    }

    public void ChangeShader(bool isFade)
    {
        allRenders = gameObject.GetComponentsInChildren<Renderer>();
        // Fading writes 5 and 10 into _SrcBlend and _DstBlend, and restoring writes 1 and 0;
        // materials without _SrcBlend keep their blend and render queue.
        float sV = !isFade ? 1 : 5;
        float dV = !isFade ? 0 : 10;
        foreach (Renderer r in allRenders)
        {
            if (r == null)
            {
                continue;
            }
            for (int i = 0; i < r.materials.Length; i++)
            {
                r.materials[i] = new Material(r.materials[i]);
                if (r.materials[i].HasProperty("_SrcBlend"))
                {
                    r.materials[i].SetFloat("_SrcBlend", sV);
                    r.materials[i].SetFloat("_DstBlend", dV);
                    r.materials[i].renderQueue = 3000;
                }
            }
        }
    }

    private void LoadRender()
    {       
        allRenders = gameObject.GetComponentsInChildren<Renderer>();
    }

    public void Update()
    {
        if (!isFinish)
        {
            // This branch is usually not reached. Once flowTime passes time, the alpha below
            // clamps to 0 and Restore already sets isFinish; with time 1, flowTime 0.98 and a 0.05
            // frame, alpha becomes -0.03 and is clamped to 0.
            if (flowTime > time)
            {
                isFinish = true;
                flowTime = 0;
            }
            else
            {
                flowTime += Time.deltaTime;
                SetAlpha(1 - flowTime / time);
            }
        }
    }
}
