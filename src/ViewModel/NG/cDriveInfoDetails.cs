/*
 * Carries one drive's caption, file system, volume name and two sizes as plain properties, with no
 * change notification and no validation.
 */
namespace TALREVIK.ViewModel.NG
{
    public class cDriveInfoDetails
    {
        private string _Caption;
        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; }
        }
        private string _File_System;
        public string File_System
        {
            get { return _File_System; }
            set { _File_System = value; }
        }
        /// <summary>
        /// The sizes are longs with no checks, so nothing keeps Free_Space at or below Total_Size
        /// or either one non-negative.
        /// </summary>
        private long _Total_Size;
        public long Total_Size
        {
            get { return _Total_Size; }
            set { _Total_Size = value; }
        }
        private long _Free_Space;
        public long Free_Space
        {
            get { return _Free_Space; }
            set { _Free_Space = value; }
        }
        private string _Volume_Name;
        public string Volume_Name
        {
            get { return _Volume_Name; }
            set { _Volume_Name = value; }
        }
    }
}
