namespace BelbeRio.Base
{
    /// <summary>
    /// Log texts, registry value names and config keys of the driver library's list, status and vendor-image work.
    /// </summary>
    public static class ServicesStrings
    {
        public const string WLE_1 = "DriverClassLibrary: updating the ignore list failed";
        public const string WLE_2 = "DriverClassLibrary: UpdateScanStausAfterScan failed";
        public const string WLE_3 = "DriverClassLibrary: UpdateScanStausAfterUpdate failed";
        public const string WLE_4 = "DriverClassLibrary: UpdateScanStausAfterAddToIgnoreList failed";
        public const string WLE_5 = "DriverClassLibrary: UpdateComponentScanStausAfterAddToIgnoreList failed";
        public const string WLE_6 = "DriverClassLibrary: UpdateScanStausAfterRemoveFromIgnoreList failed";
        public const string WLE_7 = "DriverClassLibrary: UpdateComponentStausAfterRemoveFromIgnoreList failed";
        public const string WLE_9 = "DriverClassLibrary: LoadDriverList failed";
        public const string WLE_10 = "DriverClassLibrary: SaveDriverList failed";
        public const string WLE_11 = "DriverClassLibrary: LoadComponentList failed";
        public const string WLE_12 = "DriverClassLibrary: SaveComponentList failed";
        public const string WLE_13 = "StartKeepAwakeTimer: starting";
        public const string WLE_14 = "StartKeepAwakeTimer: started";
        public const string WLE_15 = "StartKeepAwakeTimer failed";
        public const string WLE_16 = "StopKeepAwakeTimer: stopping";
        public const string WLE_17 = "StopKeepAwakeTimer: stopped";
        public const string WLE_19 = "StopKeepAwakeTimer: no timer running";
        public const string WLE_20 = "StopKeepAwakeTimer failed";
        public const string WLE_21 = "GetDeviceIcon failed for class {0}";

        public const string VendorName = "VendorName";
        public const string SystemImageName = "SystemImageName";
        public const string DefaultValue = "intel.png";
        public const string DRV_BT_L = "_drv_";
        public const string DisplayManufacturerUrl = "DisplayManufacturerUrl";
        public const string DisplayManufacturerAction = "/vendor/getimage";
        public const string ImagesBaseUrl = "ImagesBaseUrl";
        public const string LocalServiceUrlDefault = "http://localhost/";
        public const string BitdriverServiceUrl = "http://127.0.0.1:8765/";

        public const string GherImaging = "GetSetSystemImage: asking the vendor-image service";
        public const string GherImagingComplete = "GetSetSystemImage: vendor-image service answered";
        public const string VINST = "GetSetSystemImage: vendor-image service returned {0}";
        public const string Vender_info = "GetSetSystemImage failed";
    }
}
