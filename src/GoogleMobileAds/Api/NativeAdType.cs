namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Only one member exists, so CustomTemplate is also the default value 0.
    /// </summary>
    public enum NativeAdType
    {
        // Custom native ad format.
        CustomTemplate
    }
}
