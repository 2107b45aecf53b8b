/*
 * Stands in for the GrowthPush push-notification SDK: the tags set are kept; events go nowhere and
 * no push ever arrives.
 */
using System.Collections.Generic;
using Cross.Android;

public static class GrowthPush
{
	public enum Environment { Development, Production }

	private class State
	{
		public readonly Dictionary<string, string> tags = new Dictionary<string, string>();
	}

	private static State Current
	{
		get { return Device.Get<State>(); }
	}

	/// <summary>The tags set, by name (host side).</summary>
	public static IDictionary<string, string> Tags
	{
		get { return Current.tags; }
	}

	public static void Initialize(int applicationId, string secret, Environment environment, bool debug, string senderId)
	{
	}

	public static void TrackEvent(string name)
	{
	}

	public static void SetTag(string name, string value)
	{
		Current.tags[name] = value;
	}

	public static void SetDeviceTags()
	{
		Current.tags["DeviceModel"] = UserData.DeviceModel;
		Current.tags["Version"] = UserData.VersionName;
	}

	public static void ClearBadge()
	{
	}
}
