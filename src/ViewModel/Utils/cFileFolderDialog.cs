/*
 * Adapts a Windows Forms OpenFileDialog so it can return a file or a folder. ShowDialog relaxes
 * the file checks, opens in the folder of any path set earlier through SelectedPath, and sets the
 * file name to a backslash before showing; afterwards SelectedPath turns the result into a folder
 * or file path, and SelectedPaths joins multiple existing files.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace TALREVIK.ViewModel.Utils
{
    class cFileFolderDialog
    {
        public System.Windows.Forms.OpenFileDialog Dialog
        {
            get;
            set;
        }
        public cFileFolderDialog()
        {
            this.Dialog = new System.Windows.Forms.OpenFileDialog();
            this.Dialog.Reset();
        }
        public DialogResult ShowDialog()
        {
            return this.ShowDialog(null);
        }
        public DialogResult ShowDialog(IWin32Window owner)
        {
            // With name validation and the file-exists check turned off, the dialog can return a
            // name that is not an existing file.
            Dialog.ValidateNames = false;
            Dialog.CheckFileExists = false;
            Dialog.CheckPathExists = true;

            // The System folder is the fallback start. A path already in FileName overrides it,
            // using the path's own directory when it is not itself a folder, and any exception
            // from parsing the path is swallowed so the fallback stays.
            Dialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
            try
            {
                if (!String.IsNullOrEmpty(Dialog.FileName))
                {
                    if (Directory.Exists(Dialog.FileName))
                    {
                        Dialog.InitialDirectory = Dialog.FileName;
                    }
                    else
                    {
                        Dialog.InitialDirectory = System.IO.Path.GetDirectoryName(Dialog.FileName);
                    }
                }
            }
            catch (Exception)
            {
            }
            Dialog.FileName = "\\";
            if (owner == null)
            {
                return Dialog.ShowDialog();
            }
            else
            {
                return Dialog.ShowDialog(owner);
            }
        }
        public string SelectedPath
        {
            get
            {
                try
                {
                    if (this.Dialog.FileName != null)
                    {
                        // A path that ends in a backslash or names no existing file is cut to its
                        // parent unless it is an existing folder, e.g. C:\Data\missing becomes
                        // C:\Data, while an existing folder or file is returned unchanged.
                        if (this.Dialog.FileName.EndsWith("\\") || !File.Exists(this.Dialog.FileName))
                        {
                            if (!Directory.Exists(this.Dialog.FileName))
                            {
                                return Path.GetDirectoryName(this.Dialog.FileName);
                            }
                        }
                    }
                    return this.Dialog.FileName;
                }
                catch (Exception)
                {
                    return this.Dialog.FileName;
                }
            }
            set
            {
                if (value != null && value != "")
                {
                    this.Dialog.FileName = value;
                }
            }
        }
        public string SelectedPaths
        {
            get
            {
                // Only a selection of two or more names is joined, each existing file followed by
                // a semicolon, e.g. a.txt and b.txt give "a.txt;b.txt;"; zero or one name yields
                // null.
                if (this.Dialog.FileNames != null && this.Dialog.FileNames.Length > 1)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (string sPath in this.Dialog.FileNames)
                    {
                        try
                        {
                            if (File.Exists(sPath))
                            {
                                sb.Append(sPath + ";");
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    return sb.ToString();
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
