/// <summary>
/// What the Android back key is to close: the ranking window sets NormalRankingFlag every frame
/// while its ranking panel shows, and closes that panel itself on the back key.
/// </summary>
public static class AndroidBackButtonCustom
{
	public static bool NormalRankingFlag;
}
