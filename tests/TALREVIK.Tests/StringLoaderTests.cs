using System.Collections.Generic;
using System.IO;
using BelbeRio.Base;
using Xunit;

namespace TALREVIK.Tests
{
    public class StringLoaderTests
    {
        [WindowsFact]
        public void LoadsTheCurrentLanguageFileWithUpperCasedKeys()
        {
            string sFolder = GlobalObjects.GetLangugesPath();
            Directory.CreateDirectory(sFolder);
            string sFile = Path.Combine(sFolder, "TestLang.lng");
            // The keys are written in mixed case and looked up upper-cased; PRODUCTDESCRIPTION
            // inside a value is replaced with the product description.
            File.WriteAllText(sFile, "[Main]\r\nTitle_1=Scan now\r\n[Dialogs]\r\nD004=Contact PRODUCTDESCRIPTION\r\n");
            LanguageSettings oPrevious = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage;
            try
            {
                GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = new LanguageSettings { IniFileName = "TestLang.lng" };
                // A new dictionary ensures only this file's strings are loaded.
                GlobalObjects.LOCAL_STRINGS = new Dictionary<string, string>();
                Assert.True(new StringLoader().GetStringsFromINI());
                Assert.Equal("Scan now", StringLoader.GetString("TITLE_1"));
                Assert.Equal("Contact " + GlobalObjects.GetProductNameDesc(), StringLoader.GetString("D004"));
            }
            finally
            {
                GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = oPrevious;
                File.Delete(sFile);
            }
        }

        [Fact]
        public void WithNoCurrentLanguageTheLanguageFileTheBuildShipsIsOpened()
        {
            LanguageSettings oPrevious = GlobalObjects.GENERAL_SETTINGS.CurrentLanguage;
            try
            {
                // With no current language, cIniReader must still name a file that exists.
                GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = null;
                Assert.True(File.Exists(new BelbeRio.Utility.cIniReader().FileName));
            }
            finally
            {
                GlobalObjects.GENERAL_SETTINGS.CurrentLanguage = oPrevious;
            }
        }

        [Fact]
        public void MissingKeysAnswerNotAvailableNuggetKeysGiveTheirOwnTextKeysMatchInAnyCaseAndPlaceholdersTakeTheProductValues()
        {
            GlobalObjects.LOCAL_STRINGS = new Dictionary<string, string>
            {
                { "D008", "  Call PHONEVALUE about PRODUCTDESCRIPTION  " },
                { "[[[NONE]]]", "Nothing" }
            };
            // A key that is not among the strings answers ERROR_NA.
            Assert.Equal(Constants.SQLStrings.ERROR_NA, StringLoader.GetString("NO_SUCH_KEY"));
            // A [[[...]]] key that is absent from the strings gives its inner text, trimmed.
            Assert.Equal("Drivers Found : 0", StringLoader.GetString("[[[ Drivers Found : 0]]]"));
            // A [[[...]]] key that is present in any letter case gives its stored text instead.
            Assert.Equal("Nothing", StringLoader.GetString("[[[None]]]"));
            Assert.Equal(GlobalObjects.GetProductNameDesc(), StringLoader.GetString(Constants.CONFIG_SETTINGS.PRODUCTDESCRIPTION));
            // A lower-case key is found, and both PHONEVALUE and PRODUCTDESCRIPTION are replaced.
            Assert.Equal("Call " + GlobalObjects.GetPhoneNo() + " about " + GlobalObjects.GetProductNameDesc(), StringLoader.GetString("d008"));
        }
    }
}
