using UnityEngine;

namespace Cross
{
	public static class GameObjectCustom
	{
		public static void Destroy(Object obj)
		{
			if (obj == null)
				return;

			Object.Destroy(obj);
		}
	}
}
