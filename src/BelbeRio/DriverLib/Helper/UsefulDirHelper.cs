using System.Text.RegularExpressions;

namespace hw
{
    /// <summary>
    /// Driver store helpers.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Matches the INF name that starts a driver store package folder name ("name.inf" of "name.inf_amd64_hash").
        /// </summary>
        public static readonly Regex UsefulDirRegex = new Regex(@"^[^\\/:*?""<>|]+\.inf$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    }
}
