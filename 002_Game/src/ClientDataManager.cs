/*
 * Stores small settings in Unity PlayerPrefs under two key namespaces: per-player keys prefixed
 * with the hero's player ID, and app-wide keys prefixed with a fixed tag. Every setter writes to
 * disk straight away.
 */
using UnityEngine;

public class ClientDataManager: Singleton<ClientDataManager>
{
    private readonly string AppKey = "APP";

    /// <summary>
    /// The prefix is read on every call, so a value written before the player ID is set sits under
    /// a different key than later reads use. For ID 1001 and key Sound, the stored key is
    /// 1001_Sound.
    /// </summary>
    private string ConvertKey(string originalKey)
    {
        return Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_PlayerID) + "_" + originalKey;
    }

    private string ConvertKeyApp(string originalKey)
    {
        return AppKey + "_" + originalKey;
    }

    public void SetString(string key, string val)
    {
        PlayerPrefs.SetString(ConvertKey(key), val);
        PlayerPrefs.Save();
    }

    public void SetInt(string key, int val)
    {
        PlayerPrefs.SetInt(ConvertKey(key), val);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The value is stored as int 1 or 0, and GetBool counts only 1 as true, so any other int
    /// stored under the same key reads as false.
    /// </summary>
    public void SetBool(string key, bool val)
    {
        PlayerPrefs.SetInt(ConvertKey(key), val ? 1 : 0);
        PlayerPrefs.Save();
    }

    public string GetString(string key, string defaultVal = "")
    {
        return PlayerPrefs.GetString(ConvertKey(key), defaultVal);
    }

    public int GetInt(string key, int defaultVal = 0)
    {
        return PlayerPrefs.GetInt(ConvertKey(key), defaultVal);
    }

    public bool GetBool(string key, bool defaultVal = false)
    {
        return PlayerPrefs.GetInt(ConvertKey(key), defaultVal ? 1 : 0) == 1;
    }


    public void SetStringApp(string key, string val)
    {
        PlayerPrefs.SetString(ConvertKeyApp(key), val);
        PlayerPrefs.Save();
    }

    public void SetIntApp(string key, int val)
    {
        PlayerPrefs.SetInt(ConvertKeyApp(key), val);
        PlayerPrefs.Save();
    }

    public string GetStringApp(string key, string defaultVal = "")
    {
        return PlayerPrefs.GetString(ConvertKeyApp(key), defaultVal);
    }

    public int GetIntApp(string key, int defaultVal = 0)
    {
        return PlayerPrefs.GetInt(ConvertKeyApp(key), defaultVal);
    }
    
}
