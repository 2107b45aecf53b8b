namespace GoogleMobileAds.Api
{
    /// <summary>
    ///   Positions that can be used for a banner view.
    /// </summary>
    public enum AdPosition
    {
        Top, Bottom
    }
}
