/*
 * On Awake, and whenever Refresh is called again, passes every listed sprite and texture through
 * NGUIUtility's refresh and, when isMakePixelPerfect is set, resizes each one to its image's
 * native pixel size.
 */
using UnityEngine;
using System;

[Serializable]
public class ImageWordsShift : MonoBehaviour
{ 
    public UISprite[] imageWordsSprites;

    public UITexture[] imageWordsTexture; 
 
    public bool isMakePixelPerfect;

    private void Awake()
    {
        Refresh();
    }

    public void Refresh()
    {
        foreach (UISprite sprites in imageWordsSprites)
        {
			NGUIUtility.RefreshSprite(sprites);
            if (isMakePixelPerfect)
            {
                sprites.MakePixelPerfect();
            }
        }

        foreach (UITexture texture in imageWordsTexture)
        {
            NGUIUtility.RefreshTexture(texture);

            if (isMakePixelPerfect)
            {
                texture.MakePixelPerfect();
            }

        }  
    }
}
