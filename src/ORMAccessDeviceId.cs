/*
 * The device id given by the game server, kept in its own database (deviceid.db) apart from the
 * player's save.
 */
using ZDatabase;
using ZDatabase.Definition;

public class ORMAccessDeviceId
{
	private readonly DBManager dbManager;

	public ORMAccessDeviceId()
	{
		dbManager = new DBManager(DBName.DeviceId);
		dbManager.Execute("CREATE TABLE IF NOT EXISTS Tbl_Device_Id (device_id TEXT NOT NULL)");
	}

	/// <summary>
	/// The kept device id, or null when none is kept yet.
	/// </summary>
	public string GetDeviceId()
	{
		return dbManager.Scalar("SELECT device_id FROM Tbl_Device_Id LIMIT 1") as string;
	}

	public void InsertDeviceId(string deviceId)
	{
		dbManager.Execute("INSERT INTO Tbl_Device_Id (device_id) VALUES (@p0)", deviceId);
	}

	public void UpdateDeviceId(string deviceId)
	{
		dbManager.Execute("UPDATE Tbl_Device_Id SET device_id = @p0", deviceId);
	}
}
