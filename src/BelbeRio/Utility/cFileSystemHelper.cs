using System;
using System.IO;

namespace BelbeRio.Utility
{
    /// <summary>
    /// File and folder checks that never throw (bad paths answer false).
    /// </summary>
    public static class cFileSystemHelper
    {
        public static bool FileExists(string sPath)
        {
            try
            {
                return !string.IsNullOrEmpty(sPath) && File.Exists(sPath);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool DirectoryExists(string sPath)
        {
            try
            {
                return !string.IsNullOrEmpty(sPath) && Directory.Exists(sPath);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>A file path as found in free text (quoted, with environment variables) that names an existing file.</summary>
        public static bool FileExistsManaged(string sPath)
        {
            if (string.IsNullOrEmpty(sPath))
                return false;
            return FileExists(Environment.ExpandEnvironmentVariables(sPath.Trim().Trim('"')));
        }
    }
}
