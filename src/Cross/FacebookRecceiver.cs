using System.Collections.Generic;

namespace Cross
{
	/// <summary>
	/// Game-server replies about Facebook friends.
	/// </summary>
	public class FacebookRecceiver
	{
		public class FacebookInvite
		{
			public string facebookId;
		}

		public class FacebookInviteList
		{
			public List<FacebookInvite> list;
		}
	}
}
