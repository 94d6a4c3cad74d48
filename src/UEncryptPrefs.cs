/*
 * Stores PlayerPrefs entries under the MD5 hex of the caller's key and encrypts every value
 * through DESEncryption. Numbers travel as their ToString text through SetString and GetString.
 * The getters that take a default write that default into storage when the key is absent, so a
 * read can create an entry, which persists once PlayerPrefs.Save runs.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Class containing methods to work with UnityEngine.PlayerPrefs and encrypt all keys.
/// </summary>
public static class UEncryptPrefs
{
	public static void SetInt(string key, int value)
	{
		SetString(key, value.ToString());
	}

	public static void SetFloat(string key, float value)
	{
		SetString(key, value.ToString());
	}

	public static int GetInt(string key)
	{
		int value;
		// A missing key gives empty text, TryParse fails, and 0 is returned.
		int.TryParse(GetString(key), out value);
		return value;
	}

    public static int GetInt(string key, int defaultValue)
    {
        return int.Parse(GetString(key, defaultValue.ToString()));
    }

	public static float GetFloat(string key)
    {
        float value;
        float.TryParse(GetString(key), out value);
        return value;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		return float.Parse(GetString(key, defaultValue.ToString()));
	}

	public static void SetString(string key, string value)
	{
		DESEncryption encryption = new DESEncryption ();
		string md5Key            = GenerateMD5(key);
		string encryptedValue    = encryption.Encrypt (value);

		PlayerPrefs.SetString(md5Key, encryptedValue);
	}

	public static string GetString(string key)
	{
		string md5Key = GenerateMD5(key);
        if (PlayerPrefs.HasKey(md5Key))
        {
            DESEncryption encryption = new DESEncryption();
            string encryptedValue = PlayerPrefs.GetString(md5Key);
            string decryptedValue = string.Empty;
            // When decryption fails, TryDecrypt has set the output to empty, so an unreadable
            // entry reads as empty text.
            encryption.TryDecrypt(encryptedValue, out decryptedValue);
            return decryptedValue;
        }
        return string.Empty;
	}

	public static string GetString(string key, string defaultValue)
	{
		if (HasKey(key))
			return GetString(key);

		SetString(key, defaultValue);
		return defaultValue;
	}

	public static bool HasKey(string key)
	{
		string encryptedKey = GenerateMD5 (key);
		bool hasKey         = PlayerPrefs.HasKey(encryptedKey);

		return hasKey;
	}

	public static void DeleteKey(string key)
	{
		string encryptedKey = GenerateMD5 (key);
		bool hasKey         = PlayerPrefs.HasKey(encryptedKey);

		if (hasKey)
			PlayerPrefs.DeleteKey(encryptedKey);
	}

	private static string GenerateMD5(string text)
	{
		MD5 md5 = MD5.Create();
		byte[] inputBytes = Encoding.UTF8.GetBytes(text);
		byte[] hash = md5.ComputeHash(inputBytes);
		
		// Convert the byte array to hexadecimal string
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
        {
			// Each of the 16 hash bytes becomes two uppercase hex digits, giving a 32-character
			// name; the same input always yields the same name.
			sb.Append(hash[i].ToString("X2")); // HEX
		}
		return sb.ToString();
	}
}
