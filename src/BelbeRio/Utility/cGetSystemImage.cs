/*
 * Chooses the manufacturer logo and the system animation file to show for this machine, and caches
 * both names in common registry values. GetSetSystemImage reuses the cached pair when the logo is
 * set and the animation file exists. Otherwise it posts the hardware details to a vendor API and
 * downloads the returned model file into the user's app data folder. Failures fall back to
 * hard-coded defaults chosen by system type. The SystemManufacturerLogo and SystemImage properties
 * are the shared state that SetDefaultSystemImage and DownloadVendorImages overwrite, and their
 * final values are persisted and passed to ImgDownloadComplete.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using BelbeRio.Base;
using BelbeRio.Upgrader;

namespace BelbeRio.Utility
{
    public class cGetSystemImage
    {
        #region Variables

        public delegate void ImageDownloadComplete(string sSystemManufacturerLogo, string sSystemImage);
        /// <summary>
        /// Raised with the final logo and image names, either after a successful lookup or after
        /// the cached or fallback values are settled; not raised if the outer catch is reached
        /// first.
        /// </summary>
        public event ImageDownloadComplete ImgDownloadComplete;
        private string SystemManufacturerLogo { get; set; }
        private string SystemImage { get; set; }
        /// <summary>
        /// Replaced with a new instance on each download.
        /// </summary>
        private DownloadManager oDownloadManager;
        
        #endregion

        #region Public Methods

        public void GetSetSystemImage()
        {
            try
            {
                SystemManufacturerLogo = GlobalObjects.GetCommonRegValue(RegKeys.strManufIconPath, String.Empty);

                SystemImage = GlobalObjects.GetCommonRegValue(RegKeys.strBoardManufAviPath, String.Empty);

                // Stays true, forcing a lookup, unless the cached image name is non-empty and its
                // file exists.
                var bSayName = true;
                if (!String.IsNullOrEmpty(SystemImage) && File.Exists(GlobalObjects.GetBoardManufactureAviPath(SystemImage)))
                    bSayName = false;

                if (String.IsNullOrEmpty(SystemManufacturerLogo) || bSayName)
                {
                    try
                    {
                        SystemInfoViewModel systemInfo = new SystemInfoViewModel
                        {
                            SystemType = GlobalObjects.oHardwareDetails.systemType,
                            BoardManufacturer = GlobalObjects.oHardwareDetails.motherboardDetails.BoardMaker,
                            BoardProductID = GlobalObjects.oHardwareDetails.motherboardDetails.BoardProductId,
                            BoardDetail = GlobalObjects.oHardwareDetails.motherboardDetails.BoardDetails
                        };
                        string sVendorApiUrl = GlobalObjects.GetKeyFromConfig<string>(ApplicationConstants.CONFIG_APIR_URL_KEY) + ApplicationConstants.CONFIG_VENDER_IMAGE_API;
                        ServiceReturnCode returnCode;
                        NetHelper helper = new NetHelper();
                        GlobalObjects.AppLogger.WriteLogVerbose("Trying to get system image from BBP.");
                        SystemImageViewModel oImageResponse = helper.PostDataToWeb<SystemInfoViewModel, SystemImageViewModel>(sVendorApiUrl, systemInfo, out returnCode);
                        GlobalObjects.AppLogger.WriteLogVerbose("Got response from BBP. Processing response");
                        if (returnCode == ServiceReturnCode.Success)
                        {
                            // A success code with a null body still yields the "intel.png" logo,
                            // and the image comes from SetDefaultSystemImage.
                            SystemManufacturerLogo = oImageResponse != null ? oImageResponse.Logo : "intel.png";
                            if (oImageResponse != null)
                                SystemImage = oImageResponse.Model;
                            else
                                SetDefaultSystemImage();
                            if (oImageResponse != null)
                            {
                                // The model name is appended to the configured base URL; if no
                                // base URL is configured, nothing is downloaded and SystemImage
                                // stays as the bare model name.
                                var sBaseUrl = GlobalObjects.GetKeyFromConfig<string>(ApplicationConstants.CONFIG_IMAGE_VIDEOS_PATH);
                                if (!String.IsNullOrEmpty(sBaseUrl))
                                {
                                    DownloadVendorImages(sBaseUrl + SystemImage);
                                }
                            }

                            // SystemImage may by now be the full local path set by
                            // DownloadVendorImages, and that path is what gets cached.
                            GlobalObjects.SetCommonRegValue(RegKeys.strManufIconPath, SystemManufacturerLogo, RegistryValueKind.String);
                            GlobalObjects.SetCommonRegValue(RegKeys.strBoardManufAviPath, SystemImage, RegistryValueKind.String);

                            if (ImgDownloadComplete != null)
                                ImgDownloadComplete(SystemManufacturerLogo, SystemImage);
                            return;
                        }
                        // A non-success code falls through to the defaults below.
                        GlobalObjects.AppLogger.WriteLogVerbose("Error in getting manufacturer details Response: ", returnCode);
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("Error in getting manufacturer details", ex);
                    }
                    // Reached on a non-success code or an exception. Example: with system type
                    // "Optiplex" this stores "intel.png" and an empty image, so the next call
                    // still finds bSayName true and retries the API.
                    SystemManufacturerLogo = "intel.png";
                    SetDefaultSystemImage();
                    GlobalObjects.SetCommonRegValue(RegKeys.strManufIconPath, SystemManufacturerLogo, RegistryValueKind.String);
                    GlobalObjects.SetCommonRegValue(RegKeys.strBoardManufAviPath, SystemImage, RegistryValueKind.String);

                }
                // Reached when the cached values were usable or after the fallback above.
                if (ImgDownloadComplete != null)
                    ImgDownloadComplete(SystemManufacturerLogo, SystemImage);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Error in cGetSystemImage.GetSetSystemImage", ex);
            }
        }
        #endregion

        #region private methods

        private void DownloadVendorImages(string url)
        {
            try
            {
                string sBaseFolder = GlobalObjects.GetUserAppData();
                // Path.Combine returns SystemImage unchanged if it is rooted, and ".." segments
                // can climb out of the base, so the result is checked before use.
                string sSavePath = Path.Combine(sBaseFolder, SystemImage);
                if (!IsInsideFolder(sBaseFolder, sSavePath))
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("Vendor image path is outside the application data folder: ", SystemImage);
                    // On rejection or a failed download the image falls back by system type, while
                    // the logo from the response is kept.
                    SetDefaultSystemImage();
                    return;
                }
                cUpgrade oUpgrader = new cUpgrade()
                {
                    LocalSavePath = sSavePath,
                    UpgradeUrl = url
                };
                oDownloadManager = new DownloadManager();
                var result = oDownloadManager.DownloadResumableFile(oUpgrader, false, false, false);
                if (result != eDownloadStatus.Success)
                {
                    SetDefaultSystemImage();
                    return;
                }
                // On success SystemImage becomes the full local file path instead of the model
                // name.
                SystemImage = oUpgrader.LocalSavePath;
            }
            catch (Exception ex)
            {
                // An exception here leaves SystemImage as the model name.
                GlobalObjects.AppLogger.LogException("Exception occured in DownloadVendorImages", ex);
            }
        }

        /// <summary>
        /// Resolves both paths and matches them case-insensitively. The trailing separator stops a
        /// sibling like "C:\Data2\x" from matching base "C:\Data". An empty base resolves to the
        /// current directory.
        /// </summary>
        private static bool IsInsideFolder(string sBaseFolder, string sPath)
        {
            string sFullBase = Path.GetFullPath(String.IsNullOrEmpty(sBaseFolder) ? "." : sBaseFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string sFullPath = Path.GetFullPath(sPath);
            return sFullPath.StartsWith(sFullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Works by setting the SystemImage property; callers in this class ignore the returned
        /// string.
        /// </summary>
        internal string SetDefaultSystemImage()
        {
            string sPath = "";
            try
            {
                // The string switch is case-sensitive, which is why both "ZBook" and "Zbook" are
                // listed. Example: "Predator" sets "acer_laptop.avi", while an unlisted type such
                // as "Pavilion" clears SystemImage.
                switch (GlobalObjects.oHardwareDetails.systemType)
                {
                    case "Optiplex":
                    case "Latitude":
                    case "Inspiron":
                    case "Vostro":
                    case "XPS":
                    case "Precision":
                    case "ZBook":
                    case "ProBook":
                    case "Folio":
                    case "Zbook":
                    case "Elite":
                    case "Spin":
                        SystemImage = "";
                        break;
                    case "EliteBook":
                        SystemImage = "hp_laptop.avi";
                        break;
                    case "ASPIRE":
                    case "Predator":
                        SystemImage = "acer_laptop.avi";
                        break;
                    case "Swift":
                        SystemImage = "acer_swift.avi";
                        break;
                    case "ThinkPad":
                    case "Edge":
                        SystemImage = "lenovo_laptop.avi";
                        break;
                    case "ROG":
                    case "Zenbook":
                        SystemImage = "asus_laptop.avi";
                        break;
                    default:
                        SystemImage = "";
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("SetDefaultSystemImage", ex);
            }
            return sPath;
        }
        #endregion
    }

    /// <summary>
    /// Request body that GetSetSystemImage posts to the vendor image API, filled from the detected
    /// hardware details.
    /// </summary>
    [Serializable, DataContract]
    public class SystemInfoViewModel
    {
        [DataMember]
        public string SystemType { get; set; }
        [DataMember]
        public string BoardManufacturer { get; set; }
        [DataMember]
        public string BoardProductID { get; set; }
        [DataMember]
        public string BoardDetail { get; set; }
    }

    /// <summary>
    /// Response from the vendor image API: Logo becomes the manufacturer logo, and Model becomes
    /// the image name appended to the download base URL.
    /// </summary>
    [Serializable, DataContract]
    public class SystemImageViewModel
    {
        [DataMember]
        public string Logo { get; set; }
        [DataMember]
        public string Model { get; set; }
    }
}
