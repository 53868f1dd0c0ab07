/*
 * Holds the display state for an overview panel: a health text, three last-scan texts, a final
 * scan level, last-scan details, hardware details and an action button caption. Every property
 * uses the same pattern: the setter stores the value in its private field, then passes the
 * property's own name to OnPropertyChanged from the base class. Nothing here fills in or derives
 * these values. Callers set them in any order, and each setter reports its own change.
 */
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using BelbeRio;
using BelbeRio.Settings;


namespace TALREVIK.Model.UC
{
    public class OverviewModel : TALREVIK.ViewModel.Utils.BaseNotifyViewModel
    {


        #region ::Private Field::

        /// <summary>
        /// These are the backing fields for the properties below. Writing a field directly skips
        /// the change notification, so go through the property.
        /// </summary>
        private string _PCHelth;

        private string _LastScanText;
        private string _LastScanStatusText;
        private string _LastScanStatusTitle;

        private TALREVIK.ViewModel.Utils.cUIEnum.eScanCompletedlevel _eFinalLevel;
        private cLastScanSettings _LastScanDetails;
        private BelbeRio.Utility.cHardwareDetails _cHardwareDetails;

        private string _actionButtonText;

       
        #endregion

        #region ::Public Properties::
        public string PCHelth
        {
            get { return this._PCHelth; }
            set
            {

                // There is no equality check, so assigning the same value again still calls
                // OnPropertyChanged.
                this._PCHelth = value;
                // The string must match the property name exactly. A rename that misses it leaves
                // bound views stale.
                this.OnPropertyChanged("PCHelth");
            }
        }

   
        public string LastScanText
        {
            get { return this._LastScanText; }
            set
            {

                this._LastScanText = value;
                this.OnPropertyChanged("LastScanText");
            }
        }
        public string LastScanStatusText
        {
            get { return this._LastScanStatusText; }
            set
            {

                this._LastScanStatusText = value;
                this.OnPropertyChanged("LastScanStatusText");
            }
        }
        public string LastScanStatusTitle
        {
            get { return this._LastScanStatusTitle; }
            set
            {

                this._LastScanStatusTitle = value;
                this.OnPropertyChanged("LastScanStatusTitle");
            }
        }
        public TALREVIK.ViewModel.Utils.cUIEnum.eScanCompletedlevel EFinalLevel
        {
            get { return this._eFinalLevel; }
            set
            {

                this._eFinalLevel = value;
                this.OnPropertyChanged("EFinalLevel");
            }
        }
        public cLastScanSettings LastScanDetails
        {
            get { return this._LastScanDetails; }
            set
            {

                this._LastScanDetails = value;
                this.OnPropertyChanged("LastScanDetails");
            }
        }
        public BelbeRio.Utility.cHardwareDetails cHardwareDetails
        {
            get { return this._cHardwareDetails; }
            set
            {

                this._cHardwareDetails = value;
                this.OnPropertyChanged("cHardwareDetails");
            }
        }
        public string actionButtonText
        {
            get { return this._actionButtonText; }
            set
            {

                this._actionButtonText = value;
                // As in the other setters, keep this name string in step with the property name,
                // lower-case first letter included.
                this.OnPropertyChanged("actionButtonText");
            }
        } 
        #endregion



        
    }

}
