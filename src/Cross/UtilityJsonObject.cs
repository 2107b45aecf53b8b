namespace Cross
{
	/// <summary>
	/// A game-server reply that carries a count.
	/// </summary>
	public class UtilityJsonObject
	{
		public int count;
	}
}
