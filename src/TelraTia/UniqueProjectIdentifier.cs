namespace TelraTia
{
    /// <summary>
    /// Names the build variant that shares this code base. Configuration files and localized
    /// assets take it as a suffix; the default build has none.
    /// </summary>
    public static class UniqueProjectIdentifier
    {
        public static string GlobalIdentifier
        {
            get { return string.Empty; }
        }
    }
}
