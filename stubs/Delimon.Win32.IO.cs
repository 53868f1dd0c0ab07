// Stand-in for Delimon.Win32.IO (a long-path System.IO replacement that no package registry serves):
// the members FileExtractor and its neighbours call, done over System.IO.
using System.Linq;

namespace Delimon.Win32.IO
{
    /// <summary>
    /// This stub declares only Normal, and with System.IO's value, so attributes cast between the
    /// two enums keep every bit, whether it has a name here or not.
    /// </summary>
    public enum FileAttributes
    {
        Normal = 0x80
    }

    public static class Directory
    {
        public static bool Exists(string path) => System.IO.Directory.Exists(path);

        public static void Delete(string path, bool recursive) => System.IO.Directory.Delete(path, recursive);

        public static string[] GetDirectories(string path) => System.IO.Directory.GetDirectories(path);

        public static string[] GetFiles(string path) => System.IO.Directory.GetFiles(path);
    }

    public static class File
    {
        public static void SetAttributes(string path, FileAttributes fileAttributes) => System.IO.File.SetAttributes(path, (System.IO.FileAttributes)fileAttributes);
    }

    public static class Path
    {
        public static string GetExtension(string path) => System.IO.Path.GetExtension(path);
    }

    public class FileInfo
    {
        private readonly System.IO.FileInfo m_oInfo;

        public FileInfo(string fileName)
        {
            m_oInfo = new System.IO.FileInfo(fileName);
        }

        public string FullName => m_oInfo.FullName;

        public string Name => m_oInfo.Name;
    }

    public class DirectoryInfo
    {
        private readonly System.IO.DirectoryInfo m_oInfo;

        public DirectoryInfo(string path)
        {
            m_oInfo = new System.IO.DirectoryInfo(path);
        }

        public string FullName => m_oInfo.FullName;

        public FileAttributes Attributes
        {
            get => (FileAttributes)m_oInfo.Attributes;
            set => m_oInfo.Attributes = (System.IO.FileAttributes)value;
        }

        public FileInfo[] GetFiles() => m_oInfo.GetFiles().Select(f => new FileInfo(f.FullName)).ToArray();

        public DirectoryInfo[] GetDirectories() => m_oInfo.GetDirectories().Select(d => new DirectoryInfo(d.FullName)).ToArray();
    }
}
