/*
 * Offers two stores behind a scene singleton. Key/value preferences go through
 * SecurityPluginDefault, loaded in Awake and written to prefsFile after each SetValue. Whole
 * dictionaries are serialized to JSON, encrypted with Rijndael in ECB mode and written to one .bin
 * file per key under the persistent data path. Encrypt and Decrypt use secret's UTF-8 bytes
 * directly as the key.
 */
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class Security : MonoBehaviour
{
	public static Security instance;

	public string secret;
	public string prefsFile;

	void Awake()
	{
		instance = this;
		// GetValue returns null for every key until this has run.
		SecurityPluginDefault.LoadPrefs(prefsFile, secret);
	}

	public object GetValue(string key)
	{
		return SecurityPluginDefault.GetValue(key);
	}

	public void SetValue(string key, object value)
	{
		SecurityPluginDefault.SetValue(key, value);
		// Each SetValue rewrites the whole preference file.
		SecurityPluginDefault.Save(prefsFile, secret);
	}

	public string GetString(string key)
	{
		return (string)GetValue(key);
	}

	public int GetInt(string key)
	{
		object v = GetValue(key);
		// Missing keys give 0; a stored value of any other type makes the unboxing cast throw.
		if (v == null) return 0;
		return (int)v;
	}

	public bool GetBool(string key)
	{
		object v = GetValue(key);
		if (v == null) return false;
		return (bool)v;
	}

	public void Save(string key, Dictionary<string, object> datas)
	{
		try
		{
			// Any write or encryption error is only logged, so the caller gets no sign of failure.
			string path = Path.Combine(Application.persistentDataPath, key + ".bin");
			File.WriteAllBytes(path, Encrypt(MiniJSON.Json.Serialize(datas), secret));
		}
		catch
		{
			Debug.LogError("Save error");
		}
	}

	public Dictionary<string, object> Load(string key)
	{
		string path = Path.Combine(Application.persistentDataPath, key + ".bin");
		if (File.Exists(path))
		{
			try
			{
				string jsonString = Decrypt(File.ReadAllBytes(path), secret);
				// Returns null when the JSON top level is not an object.
				return MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
			}
			catch
			{
				Debug.LogError("Load error");
			}
		}

		// A missing file or any read, decrypt or parse error yields null.
		return null;
	}

	public static byte[] Encrypt(string toEncrypt, string key)
	{
		// The key's UTF-8 bytes are used as is, so they must total 16, 24 or 32 bytes or assigning
		// Key throws.
		byte[] keyArray = Encoding.UTF8.GetBytes(key);
		byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);

		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		// ECB takes no IV, so Decrypt needs only the same key, mode and padding.
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = rDel.CreateEncryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		return resultArray;
	}

	public static string Decrypt(byte[] toDecryptArray, string key)
	{
		byte[] keyArray = Encoding.UTF8.GetBytes(key);

		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = rDel.CreateDecryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
		return Encoding.UTF8.GetString(resultArray);
	}
}
