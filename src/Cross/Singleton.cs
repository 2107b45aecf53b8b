using UnityEngine;

namespace Cross
{
	/// <summary>
	/// A component of which the scene holds one: the first that wakes is Instance until it is destroyed.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : Singleton<T>
	{
		public static T Instance { get; private set; }

		protected virtual void Awake()
		{
			if (Instance == null)
			{
				Instance = (T)this;
			}
		}
	}
}
