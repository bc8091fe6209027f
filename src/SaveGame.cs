/*
 * Static facade the game uses for save keys: each call forwards to the active platform from
 * Platform.Get(), and reads or writes made before the platform reports the save loaded are logged.
 * It also converts the key dictionary to and from an XML array of key/value records, which the
 * Steam platform uses as its cloud file format.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class SaveGame : MonoBehaviour
{
	/// <summary>
	/// Because value is typed object, XmlSerializer writes an xsi:type for primitive values such as
	/// int, float and string, so they deserialize back to the same boxed types the platform getters
	/// cast to.
	/// </summary>
	[System.Serializable]
	public class KeyValuePairSerializeable
	{
		public string key;
		public object value;
	}


	public static float GetFloat(string key, float defaultValue = 0.0f)
	{
		// Getters catch every exception, such as a type mismatch, and return defaultValue. Setters
		// do not catch.
		try
		{
			CheckGetLoaded(key);
			return Platform.Get().GetFloat(key, defaultValue);
		}
		catch (System.Exception e)
		{
			Debug.LogError("GetInt error:" + e.Message);
			return defaultValue;
		}
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		try
		{
			CheckGetLoaded(key);
			return Platform.Get().GetInt(key, defaultValue);
		}
		catch (System.Exception e)
		{
			Debug.LogError("GetInt error:" + e.Message);
			return defaultValue;
		}
	}

	public static string GetString(string key, string defaultValue = "")
	{
		try
		{
			CheckGetLoaded(key);
			return Platform.Get().GetString(key, defaultValue);
		}
		catch (System.Exception e)
		{
			Debug.LogError("GetInt error:" + e.Message);
			return defaultValue;
		}
	}

	public static void SetFloat(string key, float value)
	{
		CheckSetLoaded(key);
		Platform.Get().SetFloat(key, value);
	}

	public static void SetInt(string key, int value)
	{
		CheckSetLoaded(key);
		Platform.Get().SetInt(key, value);
	}

	public static void SetString(string key, string value)
	{
		CheckSetLoaded(key);
		Platform.Get().SetString(key, value);
	}

	public static void Save()
	{
		Platform.Get().SaveLocal();
	}

	public static void LoadLocalSave()
	{
		Platform.Get().LoadLocal();
	}

	public static void DeleteSave()
	{
		Platform.Get().DeleteSave();
	}

	static void CheckSetLoaded(string key)
	{
		// Only logs; the set still goes through to the platform.
		if (!Platform.Get().IsSaveGameLoaded())
		{
			Debug.LogError("Tried to Set save key before loading save game: " + key);
		}
	}

	static void CheckGetLoaded(string key)
	{
		if (!Platform.Get().IsSaveGameLoaded())
		{
			Debug.LogWarning("Tried to Get save key before loading save game: " + key);
		}
	}

	/// <summary>
	/// Records follow the dictionary's enumeration order. The array is written as UTF-8 XML.
	/// </summary>
	public static byte[] ConvertDictionaryToByteArray(Dictionary<string, object> saveKeys)
	{
		KeyValuePairSerializeable[] serializedDict = new KeyValuePairSerializeable[saveKeys.Count];
		int index = 0;
		foreach (KeyValuePair<string, object> keyValue in saveKeys)
		{
			serializedDict[index] = new KeyValuePairSerializeable()
			{
				key = keyValue.Key,
				value = keyValue.Value
			};
			index++;
		}

		MemoryStream mem = new MemoryStream();

		XmlWriterSettings xSet = new XmlWriterSettings();
		xSet.Indent = true; //only to make it pretty - not necessary
		xSet.Encoding = Encoding.UTF8;
		XmlWriter w = XmlWriter.Create(mem, xSet);

		XmlSerializer xSer = new XmlSerializer(typeof(KeyValuePairSerializeable[]));
		xSer.Serialize(w, serializedDict);

		return mem.ToArray();
	}

	/// <summary>
	/// Returns null for null input, for XML that fails to parse, or when no array comes back. Null
	/// records are skipped. A duplicate key makes Add throw, and that exception is not caught here.
	/// </summary>
	public static Dictionary<string, object> ConvertByteArrayToDictionary(byte[] bytes)
	{
		if (bytes == null)
		{
			return null;
		}

		Dictionary<string, object> saveKeys = new Dictionary<string, object>(200);
		KeyValuePairSerializeable[] loadedDictionary = null;
		MemoryStream mem = new MemoryStream(bytes);
		XmlSerializer xSer = new XmlSerializer(typeof(KeyValuePairSerializeable[]));
		XmlTextReader reader = new XmlTextReader(mem);
		reader.WhitespaceHandling = WhitespaceHandling.Significant;
		reader.Normalization = true;
		// With no resolver, DTDs and external entities referenced by the file are not fetched.
		reader.XmlResolver = null;
		try
		{
			loadedDictionary = (KeyValuePairSerializeable[])xSer.Deserialize(reader);
		}
		catch (System.Exception e)
		{
			Debug.LogError("Error loading xml stream from save file..." + e.Message);
			return null;
		}

		if (loadedDictionary != null)
		{
			for (int i = 0; i < loadedDictionary.Length; ++i)
			{
				if (loadedDictionary[i] != null)
				{
					saveKeys.Add(loadedDictionary[i].key, loadedDictionary[i].value);
				}
			}
			return saveKeys;
		}
		else
		{
			Debug.LogWarning("Failed to convert byte array to dictionary! string: " + bytes);
			return null;
		}
	}
}
