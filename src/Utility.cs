using System;
using UnityEngine;
using System.IO;
using Cross;
using Cross.Android;

public static class Utility
{
	private const string DeviceIdKey = "Utility.DeviceIdKey";

	private const string GenerateIdFile = "GenerateId.txt";
	private static string generateId = string.Empty;

	public static bool Japanese
	{
		get
		{
			return Utility.CountryCode.ToLower() == "jp";
		}
	}

	public static string AdvertisingId
	{
		get
		{
			return UserData.DeviceModel;
		}
	}

	public static string GenerateId
	{
		get
		{
			string path = Utility.SaveStorageDirectory + GenerateIdFile;
#if !UNITY_EDITOR
			Debug.Log("GenerateId Read : " + path);
#endif
			
			if (File.Exists(path))
			{
				using (StreamReader sr = new StreamReader(path))
				{
					generateId = sr.ReadToEnd();
					sr.Close();
				}
				return generateId;
			}
			else
			{
				return null;
			}
		}
		set
		{
			if (value == null)
				value = string.Empty;

			string path = Utility.SaveStorageDirectory + GenerateIdFile;
#if !UNITY_EDITOR
			Debug.Log("GenerateId Write : " + path);
#endif
			
			FileStream fs = FileCustom.Create(path);
			if (fs != null)
			{
				fs.Close();

				
				using (StreamWriter sw = new StreamWriter(path, false))
				{
					for (int i = 0, n = value.Length; i < n; i++)
					{
						sw.Write(value[i]);
					}
					sw.Close();
				}
			}
		}
	}

	public static string DeviceId
	{
		get
		{
			string deviceId = string.Empty;

			deviceId = UserData.DeviceId;
			if (!string.IsNullOrEmpty(deviceId))
				return deviceId;

			deviceId = UserData.MacAddress;
			if (!string.IsNullOrEmpty(deviceId))
				return deviceId;

			deviceId = PlayerPrefs.GetString(Utility.DeviceIdKey, string.Empty);
			
			return deviceId;
		}
		set
		{
			PlayerPrefs.SetString(Utility.DeviceIdKey, value);
			PlayerPrefs.Save();
		}
	}

	public static string DeviceModel
	{
		get
		{
			return UserData.DeviceModel;
		}
	}

	public static string CountryCode
	{
		get
		{
			return UserData.CountryCode;
		}
	}

	public static string CountryCodeSim
	{
		get
		{
			return UserData.CountryCodeSim;
		}
	}

	public static string CountryCodeSimOrLanguage
	{
		get
		{
			return UserData.CountryCodeSimOrLanguage;
		}
	}

	public static int VersionCode
	{
		get
		{
			return UserData.VersionCode;
		}
	}

	public static string VersionName
	{
		get
		{
			return UserData.VersionName;
		}
	}

	public static string SaveStorageDirectory
	{
		get
		{
			return UserData.SaveStorageDirectory;
		}
	}

	public static string GetDatabasesDirectory(string dbName)
	{
		return UserData.GetDatabasesDirectory(dbName);
	}
}
