using BelbeRio.Base;
using Microsoft.Win32;
using System;

namespace BelbeRio.Utility
{
    /// <summary>
    /// Decides whether web pages (purchase, renew) open in Internet Explorer: when the user's default
    /// browser for https is Internet Explorer, the page is handed to iexplore.exe itself.
    /// </summary>
    public class cSSLTLSUtils
    {
        private const string HTTPS_USERCHOICE_KEY = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\https\UserChoice";

        public bool IsOpenInInternetExplorer()
        {
            try
            {
                string sProgId = Registry.GetValue(HTTPS_USERCHOICE_KEY, "ProgId", null) as string;
                return !string.IsNullOrEmpty(sProgId) && sProgId.StartsWith("IE.", StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cSSLTLSUtils::IsOpenInInternetExplorer", ex);
            }
            return false;
        }
    }
}
