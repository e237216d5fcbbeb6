using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Declaration order fixes the numeric values, and Unknown is 0 and the default.
    /// </summary>
    public enum Gender
    {
        // Gender was not specified.
        Unknown,

        // Male gender.
        Male,

        // Female gender.
        Female
    }
}
