namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Targeting information: gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        ///   Target an unknown gender.  This is the default setting.
        /// </summary>
        Unknown = 0,

        /// <summary>
        ///   Target male.
        /// </summary>
        Male,

        /// <summary>
        ///   Target female.
        /// </summary>
        Female
    }
}
