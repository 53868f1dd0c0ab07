/*
 * Splash screen window view model that adds nothing to cBaseWindowModel.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace TALREVIK.ViewModel.FRMS
{
    public class SplashViewModel : cBaseWindowModel
    {       
    }
}
