namespace TelraTia
{
    public static class PathHelper
    {
        /// <summary>
        /// Joins path parts with the platform's separator.
        /// </summary>
        public static string Combine(params string[] paths)
        {
            return System.IO.Path.Combine(paths);
        }
    }
}
