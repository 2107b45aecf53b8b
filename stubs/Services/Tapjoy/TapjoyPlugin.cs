/*
 * Stands in for the Tapjoy offer-wall plug-in: no offers are done here, so the user has no points
 * and a points query never calls back.
 */
public static class TapjoyPlugin
{
	public static void GetTapPoints()
	{
	}
}
