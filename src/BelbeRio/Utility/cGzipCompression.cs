/*
 * Packs files into and out of two kinds of archive: a custom record stream wrapped in GZip, and
 * password-protected ZIP archives built with SharpZipLib. For the GZip form, CompressDirectory or
 * CompressSingleFile write one record per file through CompressFile. DecompressToDirectory reads
 * those records back through DecompressFile until the stream runs dry, so both sides must agree on
 * the layout of name length, UTF-16 name, content length and content. The ZIP methods create,
 * extend or extract archives and report failure by logging and returning false rather than
 * throwing. Both ZIP extract paths and DecompressFile pass each target through IsUnder and skip
 * entries that resolve outside the destination root.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using BelbeRio.Base;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using ZipFile = ICSharpCode.SharpZipLib.Zip.ZipFile;

namespace BelbeRio.Utility
{
    /// <summary>
    /// Holds only static helpers and a delegate type, with no fields, so the GZip pair shares
    /// nothing but the record layout.
    /// </summary>
    public class cGzipCompression
    {

        /// <summary>
        /// Writes a GZip archive holding exactly one record for sRelativePath, created at sDir
        /// joined with soutFile; FileMode.Create truncates any existing file there.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CompressSingleFile(string sDir, string sRelativePath, string soutFile)
        {
            //use buffer and add content to the gzip file
            using (FileStream fs = new FileStream(Path.Combine(sDir, soutFile), FileMode.Create, FileAccess.Write, FileShare.None))
            using (GZipStream zipStream = new GZipStream(fs, CompressionMode.Compress))
            {
                // The inner using disposes the GZipStream before the FileStream, which flushes the
                // last compressed block and the GZip trailer into the file.
                CompressFile(sDir, sRelativePath, zipStream); //Read the file and add it to the gzip file
            }
        }

        /// <summary>
        /// Appends one record: a 4-byte name length counted in chars, each char as 2 bytes, a
        /// 4-byte content length, then the raw bytes, all in BitConverter's machine byte order. For
        /// example, path "a.txt" (5 chars) with 3 bytes of content gives 4 + 10 + 4 + 3 = 21
        /// uncompressed bytes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void CompressFile(string sDir, string sRelativePath, GZipStream zipStream)
        {

            //compress file name
            char[] chars = sRelativePath.ToCharArray();
            // The prefix is the char count, not the byte count; DecompressFile reads that many
            // 2-byte pairs.
            zipStream.Write(BitConverter.GetBytes(chars.Length), 0, sizeof(int));
            foreach (char c in chars)
            {
                // Each UTF-16 code unit is written on its own, and DecompressFile appends them
                // back one by one, so surrogate pairs are rebuilt intact.
                zipStream.Write(BitConverter.GetBytes(c), 0, sizeof(char));
            }

            //compress file content
            byte[] bytes = GlobalObjects.oHelper.FleReadAllByte(Path.Combine(sDir, sRelativePath));
            // The whole file is held in memory before writing, and the int prefix matches the
            // array's int length.
            zipStream.Write(BitConverter.GetBytes(bytes.Length), 0, sizeof(int));
            zipStream.Write(bytes, 0, bytes.Length);

        }

        /// <summary>
        /// Reads one record written by CompressFile. It returns false only when fewer than 4 bytes
        /// remain for the next name length, which is how the end of the data is detected; every
        /// other path returns true so the caller's loop goes on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static bool DecompressFile(string sDir, GZipStream zipStream, ProgressDelegate progress)
        {

            //Read the file name length
            byte[] bytes = new byte[4];
            // ReadFull is needed because GZipStream.Read may return fewer bytes than asked for.
            if (ReadFull(zipStream, bytes, 4) < 4)
            {
                return false; //no more files to read
            }
            int _iNameLength = BitConverter.ToInt32(bytes, 0);

            //Read the file name
            bytes = new byte[2];
            StringBuilder sb = new StringBuilder();
            // The loop count comes straight from the record, and each pass consumes exactly two
            // bytes.
            for (int i = 0; i < _iNameLength; i++)
            {
                ReadFull(zipStream, bytes, 2);
                char c = BitConverter.ToChar(bytes, 0);
                sb.Append(c);
            }
            string _sRelativePath = sb.ToString();
            if (progress != null)
            {
                // Progress is reported before the content is read, so the callback sees the name
                // even for a record that is skipped below.
                progress(_sRelativePath);
            }

            //Read the file content length
            bytes = new byte[4];
            ReadFull(zipStream, bytes, 4);
            int _iContentLength = BitConverter.ToInt32(bytes, 0);

            //Read the file content
            bytes = new byte[_iContentLength];
            // The buffer is sized from the stored length, so a record's whole content is held in
            // memory before it is written.
            ReadFull(zipStream, bytes, bytes.Length);

            //Write the file to the disk
            string destinationPath = Path.Combine(sDir, _sRelativePath);
            // A record whose path resolves outside sDir, such as "..\x.txt", has already been read
            // in full above. Skipping it here therefore keeps the stream aligned on the next
            // record.
            if (!IsUnder(sDir, destinationPath))
            {
                return true;
            }
            string _sDir = Path.GetDirectoryName(destinationPath);
            // Subfolders are created on demand, since CompressDirectory stores relative paths that
            // include their folder parts.
            if (!Directory.Exists(_sDir))
            {
                Directory.CreateDirectory(_sDir);
            }
            // FileMode.Create overwrites an existing file of the same name.
            using (var fs = new FileStream(destinationPath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                fs.Write(bytes, 0, _iContentLength);
            }
            return true;
        }

        /// <summary>
        /// Copy the files from sInDir directory tree into a compressed GZip file
        /// </summary>
        /// <param name="sInDir"></param>
        /// <param name="sOutFile"></param>
        /// <param name="progress"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CompressDirectory(string sInDir, string sOutFile, ProgressDelegate progress)
        {
            // Lists every file in the whole tree up front; only files become records, so empty
            // folders are not recreated on decompression.
            string[] _sFiles = Directory.GetFiles(sInDir, "*", SearchOption.AllDirectories);
            // _s is the offset where the relative path starts: the root's length plus one
            // separator, unless the root already ends with one. For C:\data the offset is 8, so
            // C:\data\sub\f.txt becomes sub\f.txt; for C:\data\ it is also 8.
            int _s = sInDir[sInDir.Length - 1] == Path.DirectorySeparatorChar ? sInDir.Length : sInDir.Length + 1;
            using (FileStream fs = new FileStream(sOutFile, FileMode.Create, FileAccess.Write, FileShare.None))
            using (GZipStream zipStream = new GZipStream(fs, CompressionMode.Compress))
            {
                foreach (string file in _sFiles)
                {
                    // CompressFile joins this relative path back onto sInDir to read the file, so
                    // the stored name and the source path stay consistent.
                    string _sRelativePath = file.Substring(_s);
                    if (progress != null)
                    {
                        progress(_sRelativePath);
                    }
                    CompressFile(sInDir, _sRelativePath, zipStream); //Read the file and add it to the gzip file
                }
            }
        }

        /// <summary>
        /// Decompress the compressed gzip file into the output sDir
        /// </summary>
        /// <param name="sCompressedFile"></param>
        /// <param name="sDir"></param>
        /// <param name="progress"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DecompressToDirectory(string sCompressedFile, string sDir, ProgressDelegate progress)
        {
            // FileShare.None keeps other processes off the archive while it is read. With
            // leaveOpen set to true, the FileStream is closed by its own using block. The
            // empty-bodied loop runs once per record until DecompressFile reports the end of the
            // data.
            using (FileStream fs = new FileStream(sCompressedFile, FileMode.Open, FileAccess.Read, FileShare.None))
            using (GZipStream zipStream = new GZipStream(fs, CompressionMode.Decompress, true))
            {
                while (DecompressFile(sDir, zipStream, progress));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool CompressDirectoryWithPassword(string sSecureDirectoryPat, string sPassword, string sZipFilePath = "")
        {
            // Returns true unless a step throws; the error is logged and swallowed, so callers
            // must check the result.
            bool functionReturnValue = true;
            try
            {
                // Only files directly in the folder are taken, not subfolders, and each entry is
                // named by its file name alone.
                string[] arrInputFiles = Directory.GetFiles(sSecureDirectoryPat);
                if (string.IsNullOrEmpty(sZipFilePath))
                {
                    // With no target given, the archive sits beside the folder, so C:\secure
                    // becomes C:\secure.zip.
                    sZipFilePath = (sSecureDirectoryPat + ".zip");
                }
                using (ZipOutputStream outputStream = new ZipOutputStream(File.Create(sZipFilePath)))
                {
                    // The password is set before any entry is added, so the entries that follow
                    // are written encrypted.
                    outputStream.Password = sPassword;
                    // Level 9 is the highest deflate compression, trading speed for size.
                    outputStream.SetLevel(9);
                    foreach (string filePath in arrInputFiles)
                    {
                        ZipEntry entry = new ZipEntry(Path.GetFileName(filePath));
                        // Entry timestamps record the time of archiving, not the source file's
                        // modification time.
                        entry.DateTime = DateTime.Now;
                        outputStream.PutNextEntry(entry);
                        byte[] bytes = GlobalObjects.oHelper.FleReadAllByte(filePath);
                        outputStream.Write(bytes, 0, bytes.Length);
                    }
                    // Finish writes the ZIP central directory that readers use to list the
                    // entries.
                    outputStream.Finish();
                    outputStream.Close();
                }
            }
            catch (Exception ex)
            {
                functionReturnValue = false;
                GlobalObjects.AppLogger.LogException("File is ZIP or not : CompressDirectoryWithPassword Error 0099929", ex);
            }
            return functionReturnValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool CompressFileWithPassword(string sSourceFile, string sDestinationPath, string sPassword)
        {
            // Streams the source in 4096-byte chunks rather than reading it whole, so large files
            // need not fit in memory.
            bool functionReturnValue = true;
            try
            {
                using (ZipOutputStream OutputStream = new ZipOutputStream(File.Create(sDestinationPath)))
                {
                    OutputStream.Password = sPassword;
                    OutputStream.SetLevel(9);
                    byte[] dataBuffer = new byte[4096];
                    ZipEntry entry = new ZipEntry(Path.GetFileName(sSourceFile));
                    entry.DateTime = DateTime.Now;
                    OutputStream.PutNextEntry(entry);
                    using (FileStream fs = File.OpenRead(sSourceFile))
                    {
                        int sourceBytes;
                        do
                        {
                            sourceBytes = fs.Read(dataBuffer, 0, dataBuffer.Length);
                            // The final pass writes zero bytes, which adds nothing, and the loop
                            // then ends because Read reported end of file.
                            OutputStream.Write(dataBuffer, 0, sourceBytes);
                        } while (!(sourceBytes <= 0));
                    }
                    OutputStream.Finish();
                    OutputStream.Close();
                }
            }
            catch (Exception ex)
            {
                functionReturnValue = false;
                GlobalObjects.AppLogger.LogException("File is ZIP or not : CompressDirectoryWithPassword Error 0099929", ex);
            }
            return functionReturnValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ExtractZipFileWithPassword(string sArchiveFileName, string sDestination, string sPassword)
        {
            // zf is declared outside the try so the finally block can close it whichever path is
            // taken.
            ZipFile zf = null;
            try
            {
                // The root is created up front so File.Create below has a folder to write into.
                if (Directory.Exists(sDestination) == false)
                {
                    Directory.CreateDirectory(sDestination);
                }

                using (FileStream fs = File.OpenRead(sArchiveFileName))
                {
                    zf = new ZipFile(fs);
                    zf.Password = sPassword;
                    foreach (ZipEntry zipEntry in zf)
                    {
                        // Each entry has its own try, so one entry that fails to read or write is
                        // logged and skipped while the rest are still extracted; the method then
                        // still returns true.
                        try
                        {
                            // Folder entries are skipped; only file entries produce output.
                            if (!zipEntry.IsFile)
                            {
                                continue;
                            }
                            String entryFileName = zipEntry.Name;
                            byte[] buffer = new byte[4096];
                            Stream zipStream = zf.GetInputStream(zipEntry);

                            // Entry names such as ../x that resolve outside sDestination are
                            // skipped.
                            if (!IsUnder(sDestination, Path.Combine(sDestination, entryFileName)))
                            {
                                continue;
                            }
                            using (FileStream streamWriter = File.Create(Path.Combine(sDestination, entryFileName)))
                            {
                                StreamUtils.Copy(zipStream, streamWriter, buffer);
                            }
                        }
                        catch (Exception exz)
                        {
                            GlobalObjects.AppLogger.LogException("File is ZIP or not : ExtractZipFile Error 0099921", exz);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("File is ZIP or not : ExtractZipFile Error 0099939", ex);
                return false;
            }
            finally
            {
                if (zf != null)
                {
                    // IsStreamOwner makes Close also dispose fs. On the normal path the using
                    // block has already disposed it, and disposing a FileStream twice does no
                    // harm.
                    zf.IsStreamOwner = true;
                    zf.Close();  // Ensure we release resources
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ExtractZipFile(string sArchiveFileName, string sDestination)
        {
            ZipFile zf = null;
            try
            {
                using (FileStream fs = File.OpenRead(sArchiveFileName))
                {
                    zf = new ZipFile(fs);
                    foreach (ZipEntry zipEntry in zf)
                    {
                        if (!zipEntry.IsFile)
                        {
                            continue;
                        }
                        String entryFileName = zipEntry.Name;

                        byte[] buffer = new byte[4096];
                        Stream zipStream = zf.GetInputStream(zipEntry);

                        String fullZipToPath = Path.Combine(sDestination, entryFileName);
                        if (!IsUnder(sDestination, fullZipToPath))
                        {
                            continue;
                        }
                        // This variant creates each entry's parent folder, so nested entries come
                        // back with their layout. Directory.CreateDirectory does nothing when the
                        // folder already exists.
                        string directoryName = Path.GetDirectoryName(fullZipToPath);
                        if (directoryName.Length > 0)
                        {
                            Directory.CreateDirectory(directoryName);
                        }
                        using (FileStream streamWriter = File.Create(fullZipToPath))
                        {
                            StreamUtils.Copy(zipStream, streamWriter, buffer);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("File is ZIP or not : ExtractZipFile Error 0099939", ex);
                return false;
            }
            finally
            {
                if (zf != null)
                {
                    zf.IsStreamOwner = true;
                    zf.Close();  // Ensure we release resources
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AddFileToZip(string sSourceFile, string sZipFolderPath, string sPassword)
        {
            bool functionReturnValue = true;
            ZipFile zf = null;
            try
            {
                // The archive path is always sZipFolderPath with .zip appended, matching the
                // default naming in CompressDirectoryWithPassword. If the archive cannot be
                // opened, the exception is caught below and the method returns false.
                zf = new ZipFile((sZipFolderPath + ".zip"));
                zf.Password = sPassword;
                // Changes made between BeginUpdate and CommitUpdate are applied together when
                // CommitUpdate rewrites the archive.
                zf.BeginUpdate();
                zf.UseZip64 = UseZip64.On;
                // The entry name is built from the full source path as given, not just its file
                // name.
                zf.Add(sSourceFile, sSourceFile);
                zf.CommitUpdate();
                zf.IsStreamOwner = true;
                zf.Close();
                return functionReturnValue;
            }
            catch (Exception ex)
            {
                functionReturnValue = false;
                GlobalObjects.AppLogger.LogException("File is ZIP or not : AddFileToZip Error 0099948", ex);
                return functionReturnValue;
            }
            finally
            {
                if (zf != null)
                {
                    zf = null;
                }
            }
        }

        /// <summary>
        /// Loops until count bytes are read or Read returns 0 at end of stream, and returns the
        /// number actually read. A result below count means the stream ended early; for count 4
        /// with reads of 3 then 1, total goes 0, 3, 4.
        /// </summary>
        private static int ReadFull(Stream s, byte[] buf, int count)
        {
            int total = 0, n;
            while (total < count && (n = s.Read(buf, total, count - total)) > 0)
            {
                total += n;
            }
            return total;
        }

        private static bool IsUnder(string sRoot, string sPath)
        {
            // Both paths are made absolute, and the root gets exactly one trailing separator so
            // that a sibling such as C:\data2 does not count as under C:\data. The comparison
            // ignores case; with root C:\data, C:\data\a\b.txt passes, while C:\data\..\x.txt
            // resolves to C:\x.txt and fails.
            string root = Path.GetFullPath(sRoot).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(sPath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Receives each file's relative path as the GZip methods archive or restore it; the ZIP
        /// methods do not call it.
        /// </summary>
        public delegate void ProgressDelegate(string sMessage);
    }
}
