// Stand-in for the obfuscator's string routines, whose texts are hidden: the first commit calls them with ids and encoded
// arguments, and no table of their texts is here. Each answers the same fixed placeholder, HIDDEN_STRING, whatever it is asked.
namespace BelbeRio.Base
{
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
