using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs whose keys are hashed and whose values are AES-encrypted with a key drawn from the
/// device identifier, so they can't be read or edited in the preferences file.
/// </summary>
public static class EncryptedPlayerPrefs
{
    private static byte[] Key
    {
        get { return SHA256.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier)); }
    }

    private static string HashedKey(string key)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key)));
    }

    public static void SetValue(string key, string value)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Key;
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
            byte[] stored = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(stored, 0);
            cipher.CopyTo(stored, aes.IV.Length);
            PlayerPrefs.SetString(HashedKey(key), Convert.ToBase64String(stored));
        }
    }

    /// <summary>
    /// Null when the key is missing or its value can't be decrypted.
    /// </summary>
    public static string GetValue(string key)
    {
        string stored = PlayerPrefs.GetString(HashedKey(key), null);
        if (stored == null)
        {
            return null;
        }
        try
        {
            byte[] bytes = Convert.FromBase64String(stored);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                byte[] iv = bytes.AsSpan(0, 16).ToArray();
                return Encoding.UTF8.GetString(aes.DecryptCbc(bytes.AsSpan(16).ToArray(), iv));
            }
        }
        catch (Exception)
        {
            return null;
        }
    }

    public static void RemoveKey(string key)
    {
        PlayerPrefs.DeleteKey(HashedKey(key));
    }
}
