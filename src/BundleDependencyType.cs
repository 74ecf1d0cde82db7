/*
 * Holds the bundle name constant for shared unit dependency resources.
 */
using UnityEngine;

public class BundleDependencyType  
{

    //怪物或主角依赖的资源（贴图等）
    public const string Unit = "unitpublic";
}
