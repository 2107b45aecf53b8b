/*
 * Stands in for the Android device info (Cross.Android.UserData), answered from this machine: the
 * device id is made once and kept in the data folder (Application.persistentDataPath); the country
 * comes from the environment setting GAME_COUNTRY (default JP); the save storage and the databases
 * live under the data folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;

namespace Cross.Android
{
	public static class UserData
	{
		private const string DeviceIdFile = "device_id";
		private const string CountryVariable = "GAME_COUNTRY";

		public static string DeviceId
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, DeviceIdFile);
				if (File.Exists(path))
					return File.ReadAllText(path).Trim();
				Directory.CreateDirectory(Application.persistentDataPath);
				string id = Guid.NewGuid().ToString("N");
				File.WriteAllText(path, id);
				return id;
			}
		}

		public static string MacAddress
		{
			get
			{
				NetworkInterface card = NetworkInterface.GetAllNetworkInterfaces()
					.FirstOrDefault(nic => nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && nic.GetPhysicalAddress().GetAddressBytes().Length == 6);
				if (card == null)
					return string.Empty;
				return string.Join(":", card.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("x2")));
			}
		}

		public static string PackageName
		{
			get { return "local.game"; }
		}

		public static string DeviceModel
		{
			get { return Environment.MachineName; }
		}

		public static string CountryCode
		{
			get
			{
				string country = Environment.GetEnvironmentVariable(CountryVariable);
				return string.IsNullOrEmpty(country) ? "JP" : country.ToUpperInvariant();
			}
		}

		public static string CountryCodeSim
		{
			get { return CountryCode; }
		}

		public static string CountryCodeSimOrLanguage
		{
			get { return CountryCode; }
		}

		public static int VersionCode
		{
			get { return 1; }
		}

		public static string VersionName
		{
			get { return "1.0"; }
		}

		/// <summary>The folder the save files go in, ending with a separator.</summary>
		public static string SaveStorageDirectory
		{
			get
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				return Application.persistentDataPath.TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
			}
		}

		/// <summary>The path of the database file of that name, in the databases folder.</summary>
		public static string GetDatabasesDirectory(string dbName)
		{
			string folder = Path.Combine(Application.persistentDataPath, "databases");
			Directory.CreateDirectory(folder);
			return Path.Combine(folder, dbName);
		}
	}
}
