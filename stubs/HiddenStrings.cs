// Stand-in for the obfuscator's string routines, whose texts are hidden: the first commit calls them with ids and encoded
// arguments, and no table of their texts is here. Each answers the same fixed placeholder, HIDDEN_STRING, whatever it is asked.
// StringLoader's constants under the obfuscator's names, which the tray notifiers read in place of literal strings, hide their
// texts the same way: each holds the placeholder.
namespace BelbeRio.Base
{
    public partial class StringLoader
    {
        /// <summary>
        /// All these constants hold one value here. A switch that used two of them as case labels
        /// would not compile, and comparing any two of them always gives true.
        /// </summary>
        public const string s33377djmVuCCSAr = "HIDDEN_STRING";
        public const string sKcPtQbBPrvy1xyX = "HIDDEN_STRING";
        public const string s4oELQdlLUOZ724 = "HIDDEN_STRING";
        public const string sO3IlTAIvPfhmDGi4 = "HIDDEN_STRING";
        public const string sKcPtcPN8ZaVD82Z = "HIDDEN_STRING";
        public const string sO3IlTRG2lZT5F1p7 = "HIDDEN_STRING";
        public const string sKcPtlcYscCujpFWd = "HIDDEN_STRING";
        public const string sKcPtlF4ovAd2xpiw = "HIDDEN_STRING";
        public const string sO3Il4YjMzZEsD3aL = "HIDDEN_STRING";
        public const string sKcPtlm67uRmNX6Zp = "HIDDEN_STRING";
        public const string s4oELVsprqXHGwyI9c = "HIDDEN_STRING";
        public const string KcPtRIajpJMMnLQr = "HIDDEN_STRING";
        public const string KcPtRIajpJdSFMsC = "HIDDEN_STRING";
        public const string s4oELCilnjMW44h77 = "HIDDEN_STRING";
        public const string KcPtRIajpJlyHtal = "HIDDEN_STRING";
        public const string O3ILxy3yolOraQV = "HIDDEN_STRING";
        public const string s4oEL7IxZ6LQbOdi = "HIDDEN_STRING";
        public const string KcPtRIajpJQHzYRe = "HIDDEN_STRING";
        public const string KcPtRIajpJWnCSPK = "HIDDEN_STRING";
        public const string KcPtRIajpJwmIJdH = "HIDDEN_STRING";
        public const string s4oELKzGuIsfjgsaKw = "HIDDEN_STRING";
        public const string s4oELPRcS2ltQdGFoR = "HIDDEN_STRING";
        public const string s4oELOaenf96ZfVPik = "HIDDEN_STRING";
        public const string s4oELDYOk09ZwljFwQ = "HIDDEN_STRING";
        public const string KcPtUZ3TrxUUJBZ3 = "HIDDEN_STRING";
        public const string KcPtUZ3TrxOzc2Zt = "HIDDEN_STRING";
        public const string KcPtUZ3TrxTZkDHCg = "HIDDEN_STRING";
        public const string KcPtUZ3TrxLaRHJj3YwHHMdYcTsyTTE0u7 = "HIDDEN_STRING";
        public const string KcPtUZ3TrxCloseThis = "HIDDEN_STRING";
        public const string KcPtRIajpJFhfWrL = "HIDDEN_STRING";
        public const string KcPtRIajpJQNicDt = "HIDDEN_STRING";
        public const string KcPtRIajRuXBsqFz = "HIDDEN_STRING";
        public const string s4oELPRcS2BcGlXfW = "HIDDEN_STRING";
        public const string KcPtRIajZN3Cp9zDYPrHRqdqG3qzCA = "HIDDEN_STRING";
        public const string KcPtRIajpJCloseThis = "HIDDEN_STRING";
    }

    public static class StringTable
    {
        public static string Get(int nId)
        {
            return "HIDDEN_STRING";
        }
    }

    public static class ProtectedStrings
    {
        public static string Get(int nId)
        {
            return "HIDDEN_STRING";
        }
    }

    public static class StringDecryptor
    {
        public static string Get(int nId)
        {
            return "HIDDEN_STRING";
        }

        public static string GetString(string sId)
        {
            return "HIDDEN_STRING";
        }

        public static string GetString(string sId, string sData)
        {
            return "HIDDEN_STRING";
        }
    }

    public static class Literals
    {
        public static string GetString(int nId)
        {
            return "HIDDEN_STRING";
        }
    }
}

namespace PRyNfW6mjuaTGj2S0j
{
    public static class x2e4SAFyXo7xT4t2H1
    {
        public static string x18ZyIKtY(int nId)
        {
            return "HIDDEN_STRING";
        }
    }
}

namespace TALREVIK.ViewModel
{
    public static class cUIClassPropertiesArrangements
    {
        public static class WindowPopupNagViewModel
        {
            public static string x2e4SAFyXo7xT4t2H1(int nId)
            {
                return "HIDDEN_STRING";
            }
        }
    }
}
