using System;
using UnityEngine;

namespace Cross
{
	/// <summary>
	/// A method to call later, by name, on a target object (set in the inspector or in code).
	/// </summary>
	[Serializable]
	public class CallMethod
	{
		public GameObject target;
		public string methodName;

		public CallMethod()
		{
		}

		public CallMethod(GameObject target, string methodName)
		{
			this.target = target;
			this.methodName = methodName;
		}

		public void Send()
		{
			if (target == null || string.IsNullOrEmpty(methodName))
				return;

			target.SendMessage(methodName);
		}
	}
}

/// <summary>
/// The same call by name, for the files outside the Cross namespace.
/// </summary>
[Serializable]
public class CallMethod : Cross.CallMethod
{
	public CallMethod()
	{
	}

	public CallMethod(GameObject target, string methodName) : base(target, methodName)
	{
	}
}
