using System.Runtime.CompilerServices;
using BelbeRio.Base;

namespace TALREVIK.ViewModel
{
    /// <summary>
    /// The obfuscator's string call of WindowPopupNagViewModel (formats, separators, image paths), answered from the string table
    /// </summary>
    public static class cUIClassPropertiesArrangements
    {
        public static class WindowPopupNagViewModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string x2e4SAFyXo7xT4t2H1(int nId)
            {
                return StringTable.Get(nId);
            }
        }
    }
}
