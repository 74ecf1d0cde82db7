/*
 * Pairs a bundle name with its MD5 string. The JSON constructor reads the "md5" and "name" keys
 * and ToJsonValue writes the same keys, so its output can be read back by that constructor; the
 * setters change either value in place.
 */
using LitJson;
using UnityEngine;
using SimpleFramework;

public class BundleInfo
{
    public BundleInfo(JsonValue json)
    {
        md5_ = json.Get("md5").GetString();
        bundlename_ = json.Get("name").GetString();
    }

    public BundleInfo(string md5, string bundleName)
    {
        md5_ = md5;
        bundlename_ = bundleName;
    }

    public JsonValue ToJsonValue()
    {
        JsonValue jsonValue = new JsonValue();
        jsonValue.Add("md5", md5_);
        jsonValue.Add("name", bundlename_);
        return jsonValue;
    }

    public void SetMD5(string val)
    {
        md5_ = val;
    }

    public void SetBundleName(string val)
    {
        bundlename_ = val;
    }

    public string GetMD5()
    {
        return md5_;
    }

    public string GetBundleName()
    {
        return bundlename_;
    }

    private string md5_;
    private string bundlename_;
}
