/*
 * Stores simple values through Unity PlayerPrefs under string keys. Reads of a missing key return
 * 0, 0f or an empty string. PlayerPrefs has no long or decimal type, so those are written as text
 * and parsed back with Convert, using "0" when the key is absent.
 */
using System;
using UnityEngine;

namespace DORVARA
{
    public class SimpleDataManager
    {
        public SimpleDataManager()
        {

        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key, 0);
        }

        public static float GetFloat(string key)
        {
            return PlayerPrefs.GetFloat(key, 0f);
        }

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key, string.Empty);
        }

        public static void SetLong(string key, long value)
        {
            PlayerPrefs.SetString(key, value.ToString());
        }

        public static long GetLong(string key)
        {
            // A stored string that is not a whole number, such as one written by SetString, makes
            // Convert.ToInt64 throw FormatException.
            return Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        }

        public static void SetDecimal(string key, decimal value)
        {
            // ToString and Convert.ToDecimal both follow the current culture, so the text
            // round-trips only under the same culture settings.
            PlayerPrefs.SetString(key, value.ToString());
        }

        public static decimal GetDecimal(string key)
        {
            return Convert.ToDecimal(PlayerPrefs.GetString(key, "0"));
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
