/*
 * Unpacks an archive by running the 7z.exe command-line tool, then searches the unpacked tree for
 * a named file, unpacking nested archives it meets on the way. The constructor checks the source
 * and stores the paths. Extract unpacks the source into the destination folder and then walks the
 * result in one of two ways: fully, collecting files whose name matches the inf name ignoring
 * case, or along one backslash-separated relative path, recording the path it ends on. A nested
 * archive is unpacked into a sibling folder named after it without its last extension, and is
 * skipped when that folder already exists. Failures are gathered in Errors, and the static helpers
 * clear attributes and delete folder trees, trying Delimon before System.IO.
 */
namespace BelbeRio.DriverLib.Helper
{
    using BelbeRio.Base;
    using BelbeRio.Utility;
    using Delimon.Win32.IO;
    using Directory = System.IO.Directory;
    using DirectoryInfo = System.IO.DirectoryInfo;
    using DirectoryNotFoundException = System.IO.DirectoryNotFoundException;
    using File = System.IO.File;
    using FileAttributes = System.IO.FileAttributes;
    using FileInfo = System.IO.FileInfo;
    using Path = System.IO.Path;
    using SearchOption = System.IO.SearchOption;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Extractor that uses 7zip command-line utility to deal with Archives.
    /// </summary>
    public class FileExtractor
    {
        /// <summary>
        /// Known archive formats.
        /// </summary>
        public static string[] ArchiveFileExtentions =
        {
            "",
            ".001",
            ".7z",
            ".7z.001",
            ".arj",
            ".bz2",
            ".cab",
            ".cb7",
            ".cbr",
            ".chm",
            ".cpio",
            ".cramfs",
            ".deb",
            ".dmg",
            ".doc"
        };

        /// <summary>
        /// Source Path
        /// </summary>
        private string _source;
 
        /// <summary>
        /// Temp Destination path
        /// </summary>
        private string _temp;

        /// <summary>
        /// Inf file to look for
        /// </summary>
        private string _infFileName;
  
        /// <summary>
        /// Files found inside the package.
        /// </summary>
        private List<string> _files;

        /// <summary>
        /// errors  
        /// </summary>
        private List<string> _errors;

        /// <summary>
        /// Remaining segments of the relative path passed to Extract.
        /// ExtractSpecificFilesUsingDelmon removes the first segment on each step, so the list is
        /// used up and has to be set again before each specific extraction.
        /// </summary>
        private List<string> _extractedFilePathParts;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FileExtractor"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="destination">The destination.</param>
        public FileExtractor(string infFile, string source, string destination)
        {
            // infFile is not checked here; a null name matches no file during the full walk.
            if (string.IsNullOrEmpty(source) ||
                string.IsNullOrEmpty(destination) || !File.Exists(source))
            {
                throw new ArgumentException();
            }

            FileInfo inf = new FileInfo(source);

            // The extension is compared in lower case against the known list, so "Driver.7Z" gives
            // ".7z" and passes; because the list holds an empty string, a source with no extension
            // is accepted too.
            if (!ArchiveFileExtentions.Contains(inf.Extension.ToLowerInvariant()))
            {
                throw new ArgumentException("Unknown Archive Format");
            }

            this._source = source;
            this._temp = destination;
            this._files = new List<string>();
            this._errors = new List<string>();
            this._infFileName = infFile;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>The source.</value>
        public string Source
        {
            get
            {
                return this._source;
            }
        }

        /// <summary>
        /// Gets the files.
        /// </summary>
        /// <value>The files.</value>
        public List<string> Files
        {
            get
            {
                // Returns the live list, so callers see matches appended by later Extract calls
                // through the same reference.
                return this._files;
            }
        }

        /// <summary>
        /// Gets the errors.
        /// </summary>
        /// <value>The errors.</value>
        public List<string> Errors
        {
            get
            {
                // Live list; Extract and ExtractAllfiles append exception messages here instead of
                // throwing.
                return this._errors;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Temps the path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>Path in Temp folder</returns>
        public string TempPath(string path = null)
        {
            // A null or empty argument yields the temp folder itself; a rooted argument replaces
            // it, following Path.Combine rules.
            if (!string.IsNullOrEmpty(path))
            {
                return Path.Combine(Path.GetTempPath(), path);
            }

            return Path.GetTempPath();
        }

        /// <summary>
        /// Extracts the file.
        /// </summary>
        public void ExtractFile(string source, string destination)
        {
            // Any failure, such as 7z.exe not being found, is swallowed, so callers notice a
            // failed unpack only because the expected files are absent.
            try
            {
                // x keeps the folder structure, -o names the output folder with no space after the
                // switch, and -aoa overwrites existing files without asking; both paths are quoted
                // so spaces in them survive.
                string command = string.Format("x \"{0}\" -o\"{1}\" -aoa", source, destination);
                this.ExecuteCommand(command);
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Execute a 7zip command
        /// </summary>
        /// <param name="command">command to exectue</param>
        public void ExecuteCommand(string command)
        {
            if (string.IsNullOrEmpty(command))
            {
                throw new ArgumentException();
            }
            // 7z.exe has to be found by the normal executable search. UseShellExecute must be
            // false for the output redirection to be allowed.
            Process proc1 = Process.Start(new ProcessStartInfo()
            {
                FileName = "7z.exe",
                Arguments = command,
                WindowStyle = ProcessWindowStyle.Hidden,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            });
            // Standard error is read asynchronously while standard output is drained
            // synchronously, so neither pipe can fill and stall 7z before WaitForExit; the output
            // text is discarded.
            proc1.BeginErrorReadLine();
            proc1.StandardOutput.ReadToEnd();
            proc1.WaitForExit();
        }

        /// <summary>
        /// Null, empty or missing paths are logged rather than thrown. A failed Delimon delete is
        /// logged and retried with System.IO, and a failure of the retry is logged too.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    throw new ArgumentException();
                }

                if (!Directory.Exists(path))
                {
                    throw new DirectoryNotFoundException();
                }

                try
                {
                    // Attributes are cleared first because read-only entries can make a recursive
                    // delete fail.
                    ClearDirectoryAttributesUsingDelmon(path);
                    Delimon.Win32.IO.Directory.Delete(path, true);
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("DeleteDirectory has failed when it used Delimon liberary for path being deleted ", ex);
                    ClearDirectoryAttributes(path);
                    Directory.Delete(path, true);
                }

            }
            catch (Exception ex1)
            {
                GlobalObjects.AppLogger.LogException("DeleteDirectory has failed also when it used Built-in liberary for path being deleted ", ex1);
            }
        }

        /// <summary>
        /// Sets the folder, every subfolder by recursion, and every file to Normal. A missing
        /// folder is ignored; a null or empty name throws.
        /// </summary>
        public static void ClearDirectoryAttributes(string currentDirectory)
        {
            if (string.IsNullOrEmpty(currentDirectory))
            {
                throw new ArgumentException();
            }

            if (Directory.Exists(currentDirectory))
            {
                new DirectoryInfo(currentDirectory).Attributes = FileAttributes.Normal;
                foreach (string subDirectory in Directory.GetDirectories(currentDirectory))
                {
                    ClearDirectoryAttributes(subDirectory);
                }

                foreach (string fileName in Directory.GetFiles(currentDirectory))
                {
                    File.SetAttributes(fileName, FileAttributes.Normal);
                }
            }
        }

        /// <summary>
        /// Same walk as ClearDirectoryAttributes, carried out through the Delimon types instead of
        /// System.IO.
        /// </summary>
        public static void ClearDirectoryAttributesUsingDelmon(string currentDirectory)
        {
            if (string.IsNullOrEmpty(currentDirectory))
            {
                throw new ArgumentException();
            }

            if (Delimon.Win32.IO.Directory.Exists(currentDirectory))
            {
                new Delimon.Win32.IO.DirectoryInfo(currentDirectory).Attributes = Delimon.Win32.IO.FileAttributes.Normal;
                foreach (string subDirectory in Delimon.Win32.IO.Directory.GetDirectories(currentDirectory))
                {
                    ClearDirectoryAttributesUsingDelmon(subDirectory);
                }

                foreach (string fileName in Delimon.Win32.IO.Directory.GetFiles(currentDirectory))
                {
                    Delimon.Win32.IO.File.SetAttributes(fileName, Delimon.Win32.IO.FileAttributes.Normal);
                }
            }
        }

        /// <summary>
        /// Extracts the specified file into desired path
        /// </summary>
        /// <returns>processed status</returns>
        public bool Extract(string relativePathToExtract = null)
        {
            try
            {
                // CreateDirectory does not fail if the folder exists; the source is then unpacked
                // into it, overwriting existing files.
                Directory.CreateDirectory(this._temp);
                this.ExtractFile(this._source, this._temp);

                // For example, "pkg.cab\x64" splits into [pkg.cab, x64].
                if (string.IsNullOrEmpty(relativePathToExtract))
                {
                    ExtractAllfilesUsingDelmon(this._temp);
                }
                else
                {
                    _extractedFilePathParts = relativePathToExtract.Split('\\').ToList();
                    ExtractSpecificFilesUsingDelmon(this._temp);
                }
            }
            catch (Exception e)
            {
                // Errors raised while walking, such as a missing segment on the specific path, are
                // recorded here and not rethrown.
                this._errors.Add(e.Message);
            }

            // Files is never cleared, so paths recorded by an earlier call on the same instance
            // also count as success.
            return this.Files.Count > 0;
        }

        private void ExtractSpecificFilesUsingDelmon(string currentSourcePath)
        {
            // Once every segment is used up, the current path is the result.
            if (_extractedFilePathParts.Count == 0)
            {
                this.Files.Add(currentSourcePath);
                return;
            }
            
            // With [pkg.cab, x64] and temp C:\t, the path becomes C:\t\pkg.cab and the list
            // shrinks to [x64].
            currentSourcePath = Path.Combine(currentSourcePath, _extractedFilePathParts[0]);

            _extractedFilePathParts.RemoveAt(0);

            // GetAttributes throws if the segment does not exist, and Extract records that as an
            // error.
            if ((File.GetAttributes(currentSourcePath) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                ExtractSpecificFilesUsingDelmon(currentSourcePath);
                return;
            }

            var strF = Delimon.Win32.IO.Path.GetExtension(currentSourcePath).ToLowerInvariant();
            // C:\t\pkg.cab is unpacked to C:\t\pkg unless that folder exists; the walk then
            // continues from C:\t\pkg with [x64] and ends at C:\t\pkg\x64.
            if (ArchiveFileExtentions.Contains(strF))
            {
                string newF = currentSourcePath.Substring(0, currentSourcePath.LastIndexOf('.'));

                if (!Delimon.Win32.IO.Directory.Exists(newF))
                {
                    this.ExtractFile(currentSourcePath, newF);
                }

                currentSourcePath = newF;
            }

            ExtractSpecificFilesUsingDelmon(currentSourcePath);
        }

        private void ExtractAllfilesUsingDelmon(string strSourceDir)
        {
            // Matching files are recorded and archives are unpacked beside themselves before
            // subfolders are listed, so folders just created by unpacking are walked as well.
            Delimon.Win32.IO.DirectoryInfo directory = new Delimon.Win32.IO.DirectoryInfo(strSourceDir);

            foreach (Delimon.Win32.IO.FileInfo currFile in directory.GetFiles())
            {
                // Each full path is kept once, so walking a folder again adds no duplicates.
                if (String.Compare(currFile.Name, _infFileName, true) == 0 && !_files.Contains(currFile.FullName))
                {
                    _files.Add(currFile.FullName);
                }
				string Ext = String.Empty;
                // The extension starts at the last dot of the full name, so drv.7z.001 gives .001
                // and unpacks to a folder named drv.7z.
                if(currFile.Name.Contains("."))
                {
                    Ext = currFile.FullName.Substring(currFile.FullName.LastIndexOf('.'));
                }
                if (!string.IsNullOrEmpty(Ext) && ArchiveFileExtentions.Contains(Ext.ToLowerInvariant()))
                {
                    string newF = currFile.FullName.Substring(0, currFile.FullName.LastIndexOf('.'));

                    // An existing folder of that name counts as already unpacked, which also stops
                    // the same archive being unpacked twice.
                    if (!Delimon.Win32.IO.Directory.Exists(newF))
                    {
                        this.ExtractFile(currFile.FullName, newF);
                    }
                }
            }

            foreach (Delimon.Win32.IO.DirectoryInfo d in directory.GetDirectories())
            {
                ExtractAllfilesUsingDelmon(d.FullName);
            }
        }
        /// <summary>
        /// Full walk using System.IO: lists every file beneath the folder at once, unpacks each
        /// archive into a newly created folder, and recurses into that folder.
        /// </summary>
        private void ExtractAllfiles(string strSourceDir)
        {
            foreach (FileInfo currFile in new DirectoryInfo(strSourceDir).GetFiles("*", SearchOption.AllDirectories).ToList())
            {
                if (ArchiveFileExtentions.Contains(currFile.Extension.ToLowerInvariant()))
                {
                    try
                    {
                        string newF = currFile.FullName.Substring(0, currFile.FullName.LastIndexOf('.'));

                        if (!Directory.Exists(newF))
                        {
                            Directory.CreateDirectory(newF);
                            StringBuilder newNewP = new StringBuilder(newF);
                            // A zero result from GetShortPathName leaves the long path in use for
                            // unpacking and recursion.
                            if (NativeWin32Calls.GetShortPathName(newF, newNewP, newF.Length + 1) != 0)
                            {
                                newF = newNewP.ToString();
                            }

                            this.ExtractFile(currFile.FullName, newF);

                            ExtractAllfiles(newF);
                        }
                    }
                    catch (Exception e)
                    {
                        // An error on one archive is recorded and the loop goes on with the next
                        // file.
                        this._errors.Add(e.Message);
                    }
                }

                if (String.Compare(currFile.Name, _infFileName, true) == 0 && !_files.Contains(currFile.FullName))
                {
                    _files.Add(currFile.FullName);
                }

                // Every listed file, archives included, has read-only and similar flags cleared
                // after it is handled.
                File.SetAttributes(currFile.FullName, FileAttributes.Normal);
            }
        }

        #endregion
    }
}
