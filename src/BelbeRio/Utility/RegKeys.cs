using BelbeRio.Base;

namespace BelbeRio.Utility
{
    /// <summary>
    /// Product-key value names of the vendor picture (the same values DriverClassLibrary reads through ServicesStrings).
    /// </summary>
    public static class RegKeys
    {
        public const string strManufIconPath = ServicesStrings.VendorName;
        public const string strBoardManufAviPath = ServicesStrings.SystemImageName;
    }

    /// <summary>
    /// Config keys and API path of the vendor-image service (twins of ServicesStrings' DisplayManufacturer*/ImagesBaseUrl).
    /// </summary>
    public static class ApplicationConstants
    {
        public const string CONFIG_APIR_URL_KEY = ServicesStrings.DisplayManufacturerUrl;
        public const string CONFIG_VENDER_IMAGE_API = ServicesStrings.DisplayManufacturerAction;
        public const string CONFIG_IMAGE_VIDEOS_PATH = ServicesStrings.ImagesBaseUrl;
    }
}
