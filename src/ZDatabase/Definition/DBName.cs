/*
 * The database files, each under Application.persistentDataPath.
 */
namespace ZDatabase.Definition
{
	public static class DBName
	{
		public const string User = "user.db";
		public const string Master = "master.db";
		public const string DeviceId = "deviceid.db";
		public const string Old = "old.db";
	}
}
