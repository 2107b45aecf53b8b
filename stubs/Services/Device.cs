/*
 * Stands in for the phone under the native services (Facebook, Google Play Games, ads, billing,
 * share, notices...). Their state lives per data folder (Application.persistentDataPath), so a new
 * data folder is a new device, and their answers come back on a later frame, as a native plug-in
 * answers through the message loop and never inside the call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cross.Android
{
	internal static class Device
	{
		private class State
		{
			public readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
			public readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
			public DeviceFrame frame;
		}

		private static string folder;
		private static State state;

		private static State Current
		{
			get
			{
				string path = Application.persistentDataPath;
				if (state == null || folder != path)
				{
					folder = path;
					state = new State();
				}
				return state;
			}
		}

		/// <summary>The state a service keeps on this device, made on first use.</summary>
		public static T Get<T>() where T : class, new()
		{
			State current = Current;
			object service;
			if (!current.services.TryGetValue(typeof(T), out service))
			{
				service = new T();
				current.services[typeof(T)] = service;
			}
			return (T)service;
		}

		/// <summary>Runs the answer on a later frame than this one.</summary>
		public static void Later(Action answer)
		{
			State current = Current;
			current.later.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
			if (current.frame == null)
			{
				GameObject go = new GameObject("DeviceFrame");
				UnityEngine.Object.DontDestroyOnLoad(go);
				current.frame = go.AddComponent<DeviceFrame>();
			}
		}

		public static void RunDue()
		{
			State current = Current;
			int frame = Time.frameCount;
			for (;;)
			{
				int index = current.later.FindIndex(entry => entry.Key < frame);
				if (index < 0)
					return;
				Action answer = current.later[index].Value;
				current.later.RemoveAt(index);
				answer();
			}
		}

		/// <summary>Sends a native answer by name, as the plug-ins do, when the receiver still lives.</summary>
		public static void Send(GameObject target, string methodName, string value)
		{
			if (target == null || string.IsNullOrEmpty(methodName))
				return;
			target.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	internal class DeviceFrame : MonoBehaviour
	{
		private void Update()
		{
			Device.RunDue();
		}
	}
}
