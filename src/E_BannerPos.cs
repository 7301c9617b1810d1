/// <summary>
/// Internal banner position; bottom is zero, so it is the default.
/// </summary>
internal enum E_BannerPos
{
    bottom,
    top
}
