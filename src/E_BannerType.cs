/// <summary>
/// Internal banner size choice; Banner is zero, so it is the default.
/// </summary>
internal enum E_BannerType
{
    Banner,
    BigBanner
}
