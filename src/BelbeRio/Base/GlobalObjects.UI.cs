using TALREVIK.Model.FRMS;

namespace BelbeRio.Base
{
    public static partial class GlobalObjects
    {
        /// <summary>The main window's model, set by the UI.</summary>
        public static MainWindowModel CMainWindow;
    }
}
