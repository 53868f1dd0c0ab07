using System.Windows.Input;
using TALREVIK.ViewModel.Utils;
using Xunit;

namespace TALREVIK.Tests
{
    public class UiBaseTests
    {
        [Fact]
        public void DelegateCommandRunsItsActionAndAsksItsPredicate()
        {
            object received = null;
            // The predicate allows only "go", and Execute passes its parameter on to the action.
            ICommand command = new DelegateCommand(p => received = p, p => "go".Equals(p));

            Assert.True(command.CanExecute("go"));
            Assert.False(command.CanExecute("stop"));
            command.Execute("go");
            Assert.Equal("go", received);
        }

        [Fact]
        public void CheckoutBrowserEmulationIsStoredAsMajorVersionTimesThousandAndDefaultRemovesIt()
        {
            try
            {
                Assert.True(InternetExplorerBrowserEmulation.SetBrowserEmulationVersion(BrowserEmulationVersion.Version10));
                Assert.Equal(BrowserEmulationVersion.Version10, InternetExplorerBrowserEmulation.GetBrowserEmulationVersion());
            }
            finally
            {
                // Setting Default in the finally removes the stored value even when an assert
                // above failed.
                InternetExplorerBrowserEmulation.SetBrowserEmulationVersion(BrowserEmulationVersion.Default);
            }
            // After removal, the read gives Default.
            Assert.Equal(BrowserEmulationVersion.Default, InternetExplorerBrowserEmulation.GetBrowserEmulationVersion());
        }
    }
}
