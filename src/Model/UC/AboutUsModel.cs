using TALREVIK.ViewModel.Utils;

namespace TALREVIK.Model.UC
{
    /// <summary>
    /// Model of the About page. The main window's language change asks it to reload its texts; the page shows
    /// AboutUsViewModel's own properties, so it holds none.
    /// </summary>
    public class AboutUsModel : BaseNotifyViewModel
    {
        /// <summary>
        /// Does nothing: this model holds no texts to reload.
        /// </summary>
        internal void LoadLanguageStrings()
        {
        }
    }
}
