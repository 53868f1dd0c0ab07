using System;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;

namespace TALREVIK.Model.UC
{
    /// <summary>
    /// Texts of the Activate page: the activate button's caption (the view model swaps it while a key is being installed).
    /// </summary>
    public class ActivateNowModel : BaseNotifyViewModel
    {
        private string _Activate_now;
        public string Activate_now
        {
            get { return _Activate_now; }
            set { _Activate_now = value; OnPropertyChanged("Activate_now"); }
        }

        /// <summary>
        /// Loads the caption at construction so the button has text before any language change.
        /// </summary>
        public ActivateNowModel()
        {
            LoadLanguageStrings();
        }

        /// <summary>
        /// Re-reading ACTIVATE resets the caption, replacing any text the view model swapped in.
        /// </summary>
        internal void LoadLanguageStrings()
        {
            try
            {
                Activate_now = StringLoader.GetString("ACTIVATE");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ActivateNowModel => LoadLanguageStrings Exception", ex);
            }
        }
    }
}
