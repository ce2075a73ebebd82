/*
 * Native ad kinds; CustomTemplate is the only one, with value 0.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate,
    }
}
