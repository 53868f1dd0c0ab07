using BelbeRio.Base;

namespace BelbeRio.Settings
{
    /// <summary>
    /// The vendor's names the PPI nag reads to turn the partner value into its logo's file name.
    /// </summary>
    public partial class GeneralSettings
    {
        private cVendorSettings _VendorSettings;

        public cVendorSettings VendorSettings
        {
            get
            {
                if (_VendorSettings == null)
                {
                    _VendorSettings = new cVendorSettings()
                    {
                        AppName = GlobalObjects.GetProductName(),
                        AppLogoName = GlobalObjects.GetProductName().Replace(" ", string.Empty) + "_Logo.png"
                    };
                }
                return _VendorSettings;
            }
        }
    }

    public class cVendorSettings
    {
        public string AppName { get; set; }

        public string AppLogoName { get; set; }
    }
}
