using System.Text.RegularExpressions;

namespace hw
{
    /// <summary>
    /// Driver store helpers.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Matches the start of a driver store package folder name, up to its first '_': the INF name ("name.inf" of
        /// "name.inf_amd64_hash") or, where the INF name holds '_', its first part ("iigd" of "iigd_dch.inf_amd64_hash").
        /// </summary>
        public static readonly Regex UsefulDirRegex = new Regex(@"^[^\\/:*?""<>|]+$", RegexOptions.Compiled);
    }
}
