/*
 * Holds one selectable language entry as plain data, with a numeric id, an icon path and a display
 * name; the main window model builds its language list from these.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace TALREVIK.Model.Common
{
    public class CountryNameModel
    {
        private int ID1;
        private string CountryLogo1;
        private string CountryName1;

        /// <summary>
        /// Filled from the language setting's enum value cast to int.
        /// </summary>
        public int ID
        {
            get
            {
                return this.ID1;
            }
            set
            {
                this.ID1 = value;
            }
        }

        public string CountryLogo
        {
            get
            {
                return this.CountryLogo1;
            }
            set
            {
                this.CountryLogo1 = value;
            }
        }

        public string CountryName
        {
            get
            {
                return this.CountryName1;
            }
            set
            {
                this.CountryName1 = value;
            }
        }
    }
}
