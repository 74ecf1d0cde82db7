/*
 * Once at Start, fills a label with the localized name of the honor whose id is set on the
 * component; an id with no config destroys the whole GameObject and logs the id.
 */
using UnityEngine;

public class RefreshHonorName: MonoBehaviour
{
    public UILabel nameLab;
    public int id;

    // Use this for initialization
    void Start()
    {
        if (nameLab != null)
        {
            HeroHonorConfig honorConfig = HeroManager.GetInstance().GetHonorConfigById(id);
            if (honorConfig != null)
            {
                nameLab.text = LanguageManager.GetInstance().GetText(honorConfig.GetNameKey());
            }
            else
            {
                Destroy(this.gameObject);
                BJDebug.LogCR("称号id：" + id + "没有对应配置！！！");
            }
        }
    }
}
