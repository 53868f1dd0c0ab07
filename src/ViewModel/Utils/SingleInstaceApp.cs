/*
 * An app implements SignalExternalCommandLineArgs to receive an argument list and return its
 * result as a bool.
 */
using System.Collections.Generic;
using Microsoft.VisualBasic.ApplicationServices;
using System.Windows;

namespace TALREVIK.ViewModel.Utils
{
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
