/*
 * Holds one drive's caption, file system, sizes, volume name and image as text, plus a numeric
 * progress value, with no logic of its own.
 */
using System;

namespace BelbeRio.Utility
{
    [Serializable]
    public class cDriveDetails
    {
        public string Caption { get; set; }
        public string File_System { get; set; }
        public string Total_Size { get; set; }
        public string Free_Space { get; set; }
        public string Volume_Name { get; set; }
        public string DriverImage { get; set; }
        public double ProgressValue { get; set; }
    }
}
