/*
 * Offers a shared UserDefaults object whose typed setters and getters forward to
 * SimpleDataManager, so stored values share one PlayerPrefs key space. Booleans are kept as ints,
 * and Synchronize writes pending values through PlayerPrefs.Save. ContainsKey bypasses
 * SimpleDataManager and asks PlayerPrefs directly.
 */
using DORVARA;
using UnityEngine;

namespace DORVARA
{
    /// <summary>
    /// 用户信息本地保存
    /// </summary>
    public class UserDefaults
    {
        /// <summary>
        /// Created lazily by DefaultInstance. The constructor stays public, so other instances can
        /// exist, but they share the same storage.
        /// </summary>
        private static UserDefaults instance;
        public UserDefaults()
        {

        }
        public static UserDefaults DefaultInstance()
        {
            if (instance == null)
            {
                instance = new UserDefaults();
            }
            return instance;
        }

        public void SetInt(string key, int v)
        {
            SimpleDataManager.SetInt(key, v);
        }

        public int GetInt(string key)
        {
            return SimpleDataManager.GetInt(key);
        }

        public void SetBool(string key, bool v)
        {
            // Stored as 1 or 0 under the given key, so GetInt on the same key returns that number.
            SimpleDataManager.SetInt(key, v ? 1 : 0);
        }

        public bool GetBool(string key)
        {
            int r = SimpleDataManager.GetInt(key);
            // Any non-zero int reads as true, and a missing key reads as false because GetInt
            // defaults to 0.
            return r != 0 ? true : false;
        }

        public void SetString(string key, string v)
        {
            SimpleDataManager.SetString(key, v);
        }

        public string GetString(string key)
        {
            return SimpleDataManager.GetString(key);
        }

        public void SetDecimal(string key, decimal v)
        {
            SimpleDataManager.SetDecimal(key, v);
        }

        public decimal GetDecimal(string key)
        {
            return SimpleDataManager.GetDecimal(key);
        }

        public void SetLong(string key, long v)
        {
            SimpleDataManager.SetLong(key, v);
        }

        public long GetLong(string key)
        {
            return SimpleDataManager.GetLong(key);
        }

        public void SetFloat(string key, float v)
        {
            SimpleDataManager.SetFloat(key, v);
        }

        public float GetFloat(string key)
        {
            return SimpleDataManager.GetFloat(key);
        }

        public void Synchronize()
        {
            SimpleDataManager.Save();
        }

        /// <summary>
        /// Useful where a default of 0 or an empty string cannot be told apart from a stored value.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

    }
}
