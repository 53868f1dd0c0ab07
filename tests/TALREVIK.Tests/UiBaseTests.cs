using System.Text.RegularExpressions;
using System.Windows.Input;
using BelbeRio.Base;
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
                InternetExplorerBrowserEmulation.SetBrowserEmulationVersion(BrowserEmulationVersion.Default);
            }
            Assert.Equal(BrowserEmulationVersion.Default, InternetExplorerBrowserEmulation.GetBrowserEmulationVersion());
        }

        [Fact]
        public void ActivationKeyPatternFromTheStringTableTakesOnlyFiveGroupsOfFive()
        {
            string pattern = StringDecryptor.GetString("FgoDUqnzzO2jPOFUrImlXvPHtSS8wO0nrfo6+jK3bVXd2sfRO171/XNSyxiuSaZbu95NaoGPE6JlBCLV4mD/uA==");

            Assert.Matches(new Regex(pattern, RegexOptions.IgnoreCase), "abcde-12345-FGHIJ-67890-KLMNO");
            Assert.DoesNotMatch(new Regex(pattern, RegexOptions.IgnoreCase), "ABCDE-12345-FGHIJ-67890");
            Assert.DoesNotMatch(new Regex(pattern, RegexOptions.IgnoreCase), "ABCDE-12345-FGHIJ-67890-KLMN!");
        }
    }
}
