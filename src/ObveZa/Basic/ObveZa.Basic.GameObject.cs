namespace ObveZa.Basic{
	/// <summary>
	/// Destroys a game object, ignoring one that is already gone.
	/// </summary>
	public static class GameObject{
		public static void Destroy(UnityEngine.GameObject gameObject){
			if (gameObject == null)
				return;

			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
