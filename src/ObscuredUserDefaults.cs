using DORVARA;

/// <summary>
/// The second save store, beside DORVARA.UserDefaults. Values follow the same rules (bools as 1 or
/// 0, longs as text, a missing key reads as 0, false or the empty string), but every key is kept
/// under its own prefix in PlayerPrefs, so a key written to one store is not seen through the
/// other.
/// </summary>
public class ObscuredUserDefaults
{
    private const string KEY_PREFIX = "ObscuredUserDefaults.";

    private static ObscuredUserDefaults instance;

    public static ObscuredUserDefaults Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ObscuredUserDefaults();
            }
            return instance;
        }
    }

    private static string StoreKey(string key)
    {
        return KEY_PREFIX + key;
    }

    public void SetInt(string key, int v)
    {
        SimpleDataManager.SetInt(StoreKey(key), v);
    }

    public int GetInt(string key)
    {
        return SimpleDataManager.GetInt(StoreKey(key));
    }

    public void SetBool(string key, bool v)
    {
        SimpleDataManager.SetInt(StoreKey(key), v ? 1 : 0);
    }

    public bool GetBool(string key)
    {
        return SimpleDataManager.GetInt(StoreKey(key)) != 0;
    }

    public void SetString(string key, string v)
    {
        SimpleDataManager.SetString(StoreKey(key), v);
    }

    public string GetString(string key)
    {
        return SimpleDataManager.GetString(StoreKey(key));
    }

    public void SetLong(string key, long v)
    {
        SimpleDataManager.SetLong(StoreKey(key), v);
    }

    public long GetLong(string key)
    {
        return SimpleDataManager.GetLong(StoreKey(key));
    }

    public void SetFloat(string key, float v)
    {
        SimpleDataManager.SetFloat(StoreKey(key), v);
    }

    public float GetFloat(string key)
    {
        return SimpleDataManager.GetFloat(StoreKey(key));
    }

    public void Synchronize()
    {
        SimpleDataManager.Save();
    }
}
