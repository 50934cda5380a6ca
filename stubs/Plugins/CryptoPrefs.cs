// Replacement for the CryptoPrefs Unity script (not on a package registry): PlayerPrefs with each
// key hashed and each value encrypted, so a reader of the prefs file sees neither.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class CryptoPrefs
{
    static readonly byte[] Secret = SHA256.HashData(Encoding.UTF8.GetBytes("CryptoPrefs"));

    static string Key(string key)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key)));
    }

    static void Set(string key, string value)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Secret;
            byte[] iv = aes.IV;
            byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), iv);
            byte[] stored = new byte[iv.Length + data.Length];
            iv.CopyTo(stored, 0);
            data.CopyTo(stored, iv.Length);
            PlayerPrefs.SetString(Key(key), Convert.ToBase64String(stored));
        }
    }

    static string Get(string key)
    {
        if (!PlayerPrefs.HasKey(Key(key))) return null;
        byte[] stored = Convert.FromBase64String(PlayerPrefs.GetString(Key(key)));
        using (Aes aes = Aes.Create())
        {
            aes.Key = Secret;
            return Encoding.UTF8.GetString(aes.DecryptCbc(stored.AsSpan(16), stored.AsSpan(0, 16)));
        }
    }

    public static void SetString(string key, string value) { Set(key, value); }
    public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
    public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

    public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
    public static int GetInt(string key, int defaultValue = 0)
    {
        string value = Get(key);
        return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
    }
    public static float GetFloat(string key, float defaultValue = 0f)
    {
        string value = Get(key);
        return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
    }
}
