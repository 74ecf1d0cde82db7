using UnityEngine;

/// <summary>
/// Swaps, on every renderer of a model, each material drawn with the given shader for another material.
/// </summary>
public class MaterialReplaceByShader
{
    public static void CreateMatToReplaced(GameObject model, Shader shader, Material replaceMat)
    {
        if (model == null || replaceMat == null)
        {
            return;
        }
        foreach (Renderer renderer in model.GetComponentsInChildren<Renderer>(true))
        {
            Material[] mats = renderer.sharedMaterials;
            for (int i = 0; i < mats.Length; i++)
            {
                if (mats[i] != null && mats[i].shader == shader)
                {
                    mats[i] = replaceMat;
                }
            }
            renderer.sharedMaterials = mats;
        }
    }
}
