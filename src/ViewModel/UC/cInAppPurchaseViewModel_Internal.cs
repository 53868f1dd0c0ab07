namespace TALREVIK.ViewModel.UC
{
    /// <summary>
    /// Query-string names of the in-app checkout URL InAppPurchaseViewModel.BuildInAppURL builds
    /// </summary>
    internal static class cInAppPurchaseViewModel_Internal
    {
        /// <summary>
        /// Each value is the literal query-string key. Renaming a constant changes nothing, but
        /// changing its string changes every URL that is built.
        /// </summary>
        internal const string sCUSTOM_Qstring_Param = "custom";
        internal const string sLANG_Qstring_Param = "lang";
        internal const string sType = "type";
        internal const string sCountry_Qstring_Param = "country";
        internal const string sDISCOUNT_Qstring_Param = "disc";
        internal const string sMONTHS_Qstring_Param = "months";
        internal const string sAdd_Info = "addinfo";
    }
}
