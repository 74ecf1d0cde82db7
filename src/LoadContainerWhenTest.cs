/*
 * Collects resource directories and file names under a project folder. RecursionCollectDir walks
 * subdirectories depth-first into dirList, keeping those whose path contains a resPaths fragment.
 * LoadFileInDir adds the lower-cased, non-meta file names of one directory to candidateList, which
 * GetCandidates returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadContainerWhenTest  
{

    private bool isDone = false;
    private string resRootPath = "Assets/Res";
    /// <summary>
    /// The fragments use backslashes, so they only match paths that use that separator.
    /// </summary>
    private string[] resPaths = { @"\_common\", @"\character\" };
    List<string> dirList = new List<string>();
    List<string> candidateList = new List<string>();

    public List<string> GetCandidates()
    {
        return candidateList;
    }
    
    public bool IsDone()
    {
        return this.isDone;
    }
    public void DoLoadCommonRes()
    {
        if (isDone)
        {
            return;
        }
            
    }

    /// <summary>
    /// RecursionCollectDir.
    /// 递归遍历指定的文件夹
    /// </summary>
    /// <param name="rootDir">Root dir.</param>
    private void RecursionCollectDir(string rootDir)
    {
        string[] files = System.IO.Directory.GetDirectories(rootDir, "*.*", System.IO.SearchOption.TopDirectoryOnly);

        foreach (string f in files)
        {
            bool needCollect = false;
            foreach (string resPath in resPaths)
            {
                if (f.Contains(resPath))
                {
                    needCollect = true;
                    break;
                }
            }
            if (needCollect)
            {
                dirList.Add(f);
            }
            // Recursion continues into every subdirectory whether or not it matched, so nested
            // matches are found too.
            RecursionCollectDir(f);
        }
    }

    private void LoadFileInDir(string dirName)
    {
        //不递归遍历所有文件夹，获取所有的文件名
        string[] dics = System.IO.Directory.GetFiles(dirName);

        foreach (string d in dics)
        {
            // Takes the lower-cased part after the last backslash, e.g. "a\B.png.meta" gives
            // "b.png.meta", whose last dot part "meta" causes it to be skipped. A path without a
            // backslash yields an empty name.
            string fileName = GetLastName(d, '\\');
            if (GetLastName(fileName, '.') == "meta")
            {
                continue;
            }
            candidateList.Add(fileName);
        }
    }

    public void LoadFileByName(string fileName)
    {
        string realName = GetFirstName(fileName, '.');
    }

    private string GetFirstName(string assetBundleName, char splitStr)
    {
        // Returns the lower-cased part before the first separator, or empty when the separator is
        // absent; "Hero.prefab" gives "hero".
        string[] pathList = assetBundleName.Split(splitStr);
        if (pathList.Length < 2)
        {
            return string.Empty;
        }
        return pathList[0].ToLower();
    }

    private string GetLastName(string assetBundleName, char splitStr)
    {
        string[] pathList = assetBundleName.Split(splitStr);
        if (pathList.Length < 2)
        {
            return string.Empty;
        }
        return pathList[pathList.Length - 1].ToLower();
    }

    private string GetAbsolutePath(string RP)
    {
        string tempFullPath = string.Empty;
        if (!string.IsNullOrEmpty(RP))
        {
            // Removes every "Assets" occurrence from the data path, appends the relative path, and
            // turns backslashes into slashes.
            tempFullPath = Application.dataPath.Replace("Assets", string.Empty) + RP;
            tempFullPath = tempFullPath.Replace("\\", "/");
        }
        return tempFullPath;
    }
}
