using System.Windows;

namespace TALREVIK.ViewModel.Utils
{
    /// <summary>
    /// Skin of a window shown over the application: the window it dresses.
    /// </summary>
    internal class cWindowSkinCollection
    {
        internal Window oBaseForm;

        internal cWindowSkinCollection(Window oWindow)
        {
            oBaseForm = oWindow;
        }
    }

    /// <summary>
    /// The skin in use now (a cWindowSkinCollection, or null when no skinned window is open); the exit message closes its window.
    /// </summary>
    internal static class cSkinManager
    {
        internal static object CurrentWindowSkin;
    }
}
