/*
 * Holds one DriverInformation per cleaning-list item; the constructor assigns a new instance, so
 * oDriver starts non-null until a caller replaces it.
 */
using BelbeRio.Base;
using BelbeRio.DriverLib;

namespace TALREVIK.ViewModel.UC
{
    public class CleaningListDrivers
    {
        private DriverInformation _oDriver;
        public DriverInformation oDriver
        {
            get { return this._oDriver; }
            set { this._oDriver = value; }
        }
        public CleaningListDrivers()
        {
            oDriver = new DriverInformation();
        }
    }
}
