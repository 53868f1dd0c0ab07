/*
 * Windows driver maintenance for this partial class: rolling back or uninstalling a device's
 * driver through SetupAPI, recording each such operation in the SQLite history, collecting scan
 * results, and choosing display strings for the system chassis and device categories.
 * RollbackDriver and UninstallDriver both open the device by its instance id in a fresh device
 * info set, build its driver list, and then call the 32-bit or 64-bit native entry point depending
 * on the platform. On success, each logs the operation through AddInformationToHistory. Rollback
 * then also updates the shared DriverList entry, rescans hardware, saves the list and refreshes
 * the scan status. AddFoundItems feeds LsDriversFoundItems and raises the matching found-item
 * event.
 */
using BelbeRio.Base;
using BelbeRio.DBObjects;
using BelbeRio.Utility;
using System;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using static BelbeRio.Base.cEnumsAll;

namespace BelbeRio.DriverLib
{
    /// <summary>
    /// Class DriverClassLibrary
    /// Contains methods for Uninstall,  and Rollback
    /// </summary>
    public partial class DriverClassLibrary
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetDefaultSystemImage()
        {
            switch (GlobalObjects.oHardwareDetails.systemType)
            {
                // Note that "Desktop" and all the server types land in the "Notebook" group here,
                // not in "Tower"; moving a label changes which image those systems get.
                case "Notebook":
                case "Desktop":
                case "Unspecified":
                case "Workstation":
                case "Enterprise Server":
                case "SOHO Server":
                case "Appliance PC":
                case "Performance Server":
                case "Maximum Server":
                case "Mobile Unspecified":
                case "Other Mobile":
                case "Tablet":
                    SystemImage = "Notebook"; break;
                case "Maximum DesktopTower":
                case "Desktop Mini Tower":
                case "Pizza Box":
                case "Mini Tower":
                case "All in One":
                case "Tower":
                case "Open Frame Desktop":
                case "Mini PC":
                    SystemImage = "Tower"; break;
                case "Portable":
                case "Laptop":
                case "Convertible":
                case "Detachable":
                case "Docking Station":
                    SystemImage = "Portable"; break;
                // The default duplicates the first group, so adding a label to that group has no
                // visible effect, while adding it to "Tower" or "Portable" does.
                default: SystemImage = "Notebook"; break;
            }
        }
        /// <summary>
        /// Get Category Icon.
        /// </summary>
        /// <param name="strClassGuid">ClassGUID of a category</param>
        /// <returns>Icon of the category</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetCategoryIconString(string strClassGuid)
        {
            // Preset to the processor icon, so any GUID not listed below, including an empty
            // string or null, returns this path.
            string img = "pack://application:,,,/Images/CategoryIcons/iconProcs20.png";
            switch (strClassGuid)
            {
                case "{4d36e968-e325-11ce-bfc1-08002be10318}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconDisplayAdapters20.png";
                    break;
                case "{4d36e96f-e325-11ce-bfc1-08002be10318}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconKeyboards20.png";
                    break;
                case "{4d36e96b-e325-11ce-bfc1-08002be10318}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconMediaDevices20.png";
                    break;
                case "{e0cbf06c-cd8b-4647-bb8a-263b43f0f974}":
                case "{d45b1c18-c8fa-11d1-9f77-0000f805f530}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconMemoryDrives20.png";
                    break;
                case "{36fc9e60-c465-11cf-8056-444553540000}":
                case "{4d36e96f-e325-11ce-bfc1-08002bf3318}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconMice20.png";
                    break;
                case "{f12d905a-b3f8-49ff-a7e9-e088eeca8ef7}":
                case "{4d36e96d-e325-11ce-bfc1-08002be10318}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconModems20.png";
                    break;
                case "{4d36e97e-e325-11ce-bfc1-08002be10318}":
                case "{2acfd941-c123-4677-8217-e577874dd384}":
                case "{1b46c72b-72ba-4936-bff7-a27fa9dd84b9}":
                case "{cde17169-7a8c-4589-a5ae-10a398654e17}":
                case "{35140521-64ba-411d-8a92-11585a4dfc72}":
                case "{b3684c7b-a7b9-4aae-81f8-5c09657d92e4}":
                case "{1693c2d9-3051-4215-83cb-427ceac27c60}":
                case "{b61934e5-c45b-49af-86e6-e0d6676dff28}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconMonitors20.png";
                    break;
                case "{4d36e972-e325-11ce-bfc1-08002be10318}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconNetworkAdapters20.png";
                    break;
                case "{4d36e97d-e325-11ce-bfc1-08002be10318}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconPhysicalDisks20.png";
                    break;
                case "{4d36e978-e325-11ce-bfc1-08002be10318}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconPorts20.png";
                    break;
                case "{4d36e97b-e325-11ce-bfc1-08002be10318}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconStorageControllers20.png";
                    break;
                case "{4d36e965-e325-11ce-bfc1-08002be10318}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconSystem20.png";
                    break;
                case "{6bdd1fc5-810f-11d0-bec7-08002be2092f}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconUnknownDevices20.png";
                    break;
                case "{4d36e966-e325-11ce-bfc1-08002be10318}":
                case "{4d36e980-e325-11ce-bfc1-08002be10318}":
                case "{4d36e976-e325-11ce-bfc1-08002be10318}":
                case "{3fd0f03d-92e0-45fb-b75c-5ed8ffb01021}":
                case "{ad498944-762f-11d0-8dcb-00c04fc3358c}":
                case "{4d36e96c-e325-11ce-bfc1-08002be10318}":
                case "{6f7f9bd7-f14b-401e-98dc-a52c2e7d78b7}":
                case "{4117e62f-69a5-4589-8049-b2f63ab96e2f}":
                case "{de13db1a-9e3e-4bc4-a980-feeac1553aad}":
                case "{4d36e979-e325-11ce-bfc1-08002be10318}":
                case "{4d36e973-e325-11ce-bfc1-08002be10318}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconChipIcon.png";
                    break;
                // Every label in this group returns the same path as the preset default, so the
                // group only documents GUIDs that were considered; removing it would not change
                // any result. "{other}" is matched literally as a string.
                case "{other}":
                case "{64302940-3dc6-45be-8cfd-444cdc093e32}":
                case "{f8b5de2a-0860-4071-ab05-243a176fe797}":
                case "{750f0480-89f9-4c20-8d4b-49ab98a1b6aa}":
                case "{e95c7fd8-aa57-4c2b-96e1-04ab6f0ac20b}":
                case "{e89272f6-7cd1-4f3a-9037-af8cc4c6fb74}":
                case "{8715032e-bf5a-44e3-bbd8-269466e56413}":
                case "{754e4404-896a-4ddb-94cc-95e56fa3ad8c}":
                case "{1046114c-0c22-4e10-877d-2e60e74fb7a4}":
                case "{32915a34-d62b-47fd-91ff-d392fe638eb6}":
                case "{07766f3c-c3f0-49d0-b909-af6ca0f7d5a7}":
                case "{1f2cb237-77a8-46a1-8781-5f9a30c6307f}":
                case "{62e60a47-a727-402d-8b8d-a9c61b0b11d3}":
                case "{5c286542-266f-45a5-aede-4e53e70320e8}":
                case "{650cfa3e-c646-4fd4-ad5a-bf6ed6272555}":
                case "{0ce2c049-efe1-4f55-9713-61876c285b4c}":
                case "{422602fe-1439-46e6-8b96-df96897e079a}":
                case "{f63df00f-628c-413e-ab73-ba261e2195c6}":
                case "{1757812f-3d78-42e4-b5fc-8a0c761f7ae9}":
                case "{247e9aa4-0792-47f8-958f-0cd379b27c69}":
                case "{70ff60d9-e06c-46ce-9636-67b4db8f241f}":
                case "{deea93d7-9ff7-4786-a805-0f6a02b39cf5}":
                case "{721efcb5-d98b-4975-82c5-aa2704bda158}":
                case "{f49adb0e-f287-46f9-98fd-f77bb2b389a5}":
                case "{d54c9a96-14a0-42a2-a2a1-ce979e59865c}":
                case "{a4a3da9e-1455-46ed-9860-be89e14a61a5}":
                case "{c3d60e81-1e24-4a25-8e1d-812b41e89012}":
                case "{c00ee373-a0e3-4b43-b8c9-cdf49e01fee7}":
                case "{c3351253-dd9a-4426-8af7-7d12b8cf111a}":
                case "{9428ce5c-e6e7-479b-a69b-8f16dadb5a9f}":
                case "{125a9be1-0e36-4f94-826d-e3894e85a8cf}":
                case "{24c7e991-1523-41b9-862e-735367daacc2}":
                case "{62180721-276b-4b2d-8e23-31a139469ca3}":
                case "{7324e7f1-2cfb-4a26-a14a-e270c2bb3d90}":
                case "{84535997-210f-4ea9-86fe-cefddaaf724f}":
                case "{d44439ab-2124-4ea9-b75f-efb0c8bdcc9a}":
                case "{9ea94056-4e4b-475f-b04a-cc4b4269213e}":
                case "{50127dc3-0f36-415e-a6cc-4cb3be910b65}":
                case "{59099400-57ff-11d1-bd88-0000f80849bd}":
                case "{d61ca365-5af4-4486-998b-9db4734c6ca3}":
                case "{0b4e65e3-2701-457b-aa75-fd31208103a9}":
                case "{32dee688-b1d1-11dd-a24b-00248ca40478}":
                case "{858d1bd2-74a2-4b33-9934-788219e7db50}":
                case "{205e171f-6aea-4252-91fb-53b036e8167d}":
                case "{02f2f36b-0801-465c-9ac3-ba7f69e90f2b}":
                case "{7761f4b3-a61d-42de-b3c2-ea2ca4bd7153}":
                case "{b415c211-4cb5-405c-b01c-1a7a2d636d61}":
                case "{c97dc646-95cb-491b-9167-b0c1eddfd38e}":
                case "{6785153c-49f1-4ead-a993-b781ed28545f}":
                case "{527521b3-2cb9-4d36-be90-d67882b840c8}":
                case "{167250d0-16ab-4755-ae1f-29cf25405197}":
                case "{853a7596-42e9-458e-9c7e-c5a60d8ad186}":
                case "{f8e56c6b-73bb-4ff1-9c15-3fd10027da92}":
                case "{6f7d9e74-009d-4c07-99c7-08572ecd065b}":
                case "{60d95dbf-5be4-49f6-a314-2f9af3d45764}":
                case "{8965397c-d8b3-4e36-8aba-53f79012570d}":
                case "{930550af-830b-41c0-9411-ee5e8a302f8a}":
                case "{56d8e9b9-2585-4890-a435-bc1e7d330f3c}":
                case "{ccd70549-e7b4-4bf0-abdb-8ed393b2906d}":
                case "{4fd27ec0-89c7-11d1-9532-00a0c922e8a4}":
                    img = "pack://application:,,,/Images/CategoryIcons/iconProcs20.png";
                    break;
            }

            // Exactly one path is returned per call, and no case throws, so callers can bind the
            // result directly.
            return img;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddFoundItems<T>(T oFoundItem)
        {
            try
            {
                // Branching on typeof(T) rather than on the runtime type means a derived type
                // passed with its own T matches neither branch.
                if (typeof(T) == typeof(DriverInformation))
                {
                    DriverInformation item = oFoundItem as DriverInformation;
                    item.SubType = BelbeRio.Base.eSubTypes.Driver_Updater;

                    // Duplicates are detected with ==, which is reference equality unless
                    // DriverInformation overloads it, so the same object passed twice is stored
                    // once.
                    var collection = this.LsDriversFoundItems.FirstOrDefault(p => p.DriverFoundItem == item);

                    if (collection == null)
                    {
                        // The assignment to collection inside the Add call has no later reader; it
                        // only mirrors the lookup result.
                        this.LsDriversFoundItems.Add(collection = new ScanResult
                        {
                            SubCategory = item.SubType,
                            DriverFoundItem = item
                        });
                    }

                    // The event fires on every call, even when the item was already in the list.
                    // It also receives a new ScanResult instance rather than the one stored in
                    // LsDriversFoundItems, so listeners should not rely on identity with list
                    // entries.
                    if (outdatedDriverItemFound != null)
                        this.outdatedDriverItemFound(new ScanResult
                        {
                            SubCategory = item.SubType,
                            DriverFoundItem = item
                        });
                }
                else if (typeof(T) == typeof(ComponentInformation))
                {
                    ComponentInformation item = oFoundItem as ComponentInformation;
                    item.SubType = BelbeRio.Base.eSubTypes.Game_Components;

                    // Same duplicate check as the driver branch, but keyed on
                    // GameComponentFoundItem, so a driver and a component never collide.
                    var collection = this.LsDriversFoundItems.FirstOrDefault(p => p.GameComponentFoundItem == item);

                    if (collection == null)
                    {
                        this.LsDriversFoundItems.Add(collection = new ScanResult
                        {
                            SubCategory = item.SubType,
                            GameComponentFoundItem = item
                        });
                    }

                    if (gameComponentItemFound != null)
                        this.gameComponentItemFound(new ScanResult
                        {
                            SubCategory = item.SubType,
                            GameComponentFoundItem = item
                        });
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed cast leaving item null, is logged and
                // swallowed, so the caller cannot tell whether the item was stored.
                GlobalObjects.AppLogger.LogException("AddFoundItems", ex);
            }
        }
        /// <summary>
        /// Rollback the driver
        /// </summary>
        /// <param name="deviceInstanceID">Pnp device instance id</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RollbackDriver(string deviceInstanceID, ref bool bRebootRequired)
        {
            bool bResult = false;
            try
            {
                //This Data Structure is Defined in the SetupApiDriver Class
                SetupAPIDriver.SP_DEVINFO_DATA deviceInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                // cbSize must be set to the managed struct size before any SetupAPI call, or the
                // native side rejects the structure.
                deviceInfoData.cbSize = (uint)Marshal.SizeOf(deviceInfoData);

                // A fresh, empty set not tied to any class or window; SetupDiOpenDeviceInfo then
                // adds the single device named by deviceInstanceID to it.
                IntPtr DevInfoSet = SetupAPIDriver.SetupDiCreateDeviceInfoList(IntPtr.Zero, IntPtr.Zero);

                // If the instance id does not name an existing device, this returns false and the
                // method returns false without logging anything.
                if (SetupAPIDriver.SetupDiOpenDeviceInfo(DevInfoSet, deviceInstanceID, IntPtr.Zero, 0, ref deviceInfoData))
                {
                    if (SetupAPIDriver.SetupDiBuildDriverInfoList(DevInfoSet, ref deviceInfoData, 2))
                    {
                        // The process platform picks between two imported entry points; both take
                        // the same arguments, so a change to the flag or the arguments must be
                        // made in both calls.
                        if (NativeWin32Calls.GetPlatform() == PROC_ARCHITECTURE.X86)
                        {
                            bResult = SetupAPIDriver.DiRollbackDriver32(DevInfoSet, deviceInfoData, IntPtr.Zero, 0x01, out bRebootRequired);
                        }
                        else
                        {
                            bResult = SetupAPIDriver.DiRollbackDriver64(DevInfoSet, deviceInfoData, IntPtr.Zero, 0x01, out bRebootRequired);
                        }
                        // Everything below runs only after the driver has actually changed, so the
                        // history and the saved list reflect completed rollbacks only.
                        if (bResult)
                        {
                            // History is written before the status is adjusted, so the snapshot
                            // stores the driver's state as it was before this method marks it
                            // outdated.
                            AddInformationToHistory((from obj in DriverList
                                                     where obj.InstallId == deviceInstanceID
                                                     select obj).FirstOrDefault(), OPERATION_TYPE.ROLLBACK);
                            // This null or empty check comes after the query above has already
                            // read DriverList.
                            if (DriverList != null && DriverList.Count > 0)
                            {
                                var drDevice = (from obj in DriverList where obj.InstallId == deviceInstanceID select obj).FirstOrDefault();
                                // AvailableDate equal to DateTime.MinValue means no newer driver
                                // is known, so no status change is made.
                                if (drDevice != null && drDevice.AvailableDate != DateTime.MinValue)
                                {
                                    // Uses <=, so a driver whose installed date equals the
                                    // available date is also treated as outdated. For example,
                                    // equal dates flip IsOutdated to true, while an installed date
                                    // one day after the available date leaves it unchanged.
                                    if (drDevice.InstalledDate <= drDevice.AvailableDate)
                                    {
                                        GlobalObjects.AppLogger.WriteLogVerbose("Rollback changes device status from 'LATEST => outdated'");
                                        drDevice.IsOutdated = true;
                                        // LastUpdateDate is reset to DateTime.MinValue on the same
                                        // entry, so the record no longer shows an update time
                                        // after the rollback.
                                        drDevice.LastUpdateDate = DateTime.MinValue;
                                    }
                                }
                            }
                            // The order matters: the hardware is rescanned first, then the
                            // modified DriverList is persisted, then the scan status is recomputed
                            // from the saved state.
                            ScanForHardwareChanges();
                            SaveDriverList();
                            UpdateScanStausAfterRestore();
                        }//endif

                    }//endif

                }//endif


            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("RollbackDriverException", ex);
                // If something after a successful native call throws, for example the rescan or
                // the save, the method still returns true, because bResult was already set.
                return bResult;
            }

            return bResult;
        }
        /// <summary>
        /// Uninstall the driver
        /// </summary>
        /// <param name="deviceInstanceID">Pnp device instance id</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UninstallDriver(string deviceInstanceID, ref bool bRebootRequired, bool bDisconnected = false)
        {
            bool bResult = false;
            try
            {
                //This Data Structure is Defined in the SetupApiDriver Class
                SetupAPIDriver.SP_DEVINFO_DATA deviceInfoData = new SetupAPIDriver.SP_DEVINFO_DATA();
                // The same setup as RollbackDriver: the struct size must be set before the device
                // info set is populated.
                deviceInfoData.cbSize = (uint)Marshal.SizeOf(deviceInfoData);

                IntPtr DevInfoSet = SetupAPIDriver.SetupDiCreateDeviceInfoList(IntPtr.Zero, IntPtr.Zero);

                if (SetupAPIDriver.SetupDiOpenDeviceInfo(DevInfoSet, deviceInstanceID, IntPtr.Zero, 0, ref deviceInfoData))
                {
                    // The driver list is built here even though the uninstall call takes only the
                    // device element; failure here also aborts with false.
                    if (SetupAPIDriver.SetupDiBuildDriverInfoList(DevInfoSet, ref deviceInfoData, 2))
                    {
                        if (NativeWin32Calls.GetPlatform() == PROC_ARCHITECTURE.X86)
                        {
                            // The first argument is a null parent window handle, and the flags are
                            // zero.
                            bResult = SetupAPIDriver.DiUninstallDevice32(IntPtr.Zero, DevInfoSet, deviceInfoData, 0, out bRebootRequired);
                        }
                        else
                        {
                            bResult = SetupAPIDriver.DiUninstallDevice64(IntPtr.Zero, DevInfoSet, deviceInfoData, 0, out bRebootRequired);
                        }
                        if (bResult)
                        {

                            // The history entry is taken from the in-memory list by InstallId; the
                            // record reflects the driver as it was listed before removal.
                            AddInformationToHistory((from obj in DriverList
                                                     where obj.InstallId == deviceInstanceID
                                                     select obj).FirstOrDefault(), OPERATION_TYPE.UNINSTALL);

                            // Only a caller passing bDisconnected gets a rescan. Other callers
                            // must refresh device state themselves if they need it.
                            if (bDisconnected)
                            {
                                ScanForHardwareChanges();
                            }

                        }//endif

                    }//endif

                }//endif

            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UninstallDriverException", ex);
                // Returns whatever bResult held when the exception occurred, so a failure inside
                // history logging after a successful uninstall still reports true.
                return bResult;
            }

            return bResult;
        }

        /// <summary>
        /// Add operation to the operation history, unisntall/rollback,Enable/Disable
        /// </summary>
        /// <param name="driver">driver object</param>
        /// <param name="type">The type of the operation</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddInformationToHistory(DriverInformation driver, OPERATION_TYPE type)
        {
            try
            {

                // Date, InstalledDate and the boolean fields use default ToString(), so their
                // stored format follows the current culture; code that parses these values must
                // use the same culture.
                DriverHistoryInfo driverHistoryInfo = new DriverHistoryInfo
                {
                    CategoryName = driver.CategoryName,
                    ClassGUID = driver.ClassGUID,
                    Date = DateTime.Now.ToString(),
                    DriverId = driver.DriverId,
                    DriverKey = driver.DriverKey,
                    DriverName = driver.DriverName,
                    ExcludedMd5 = driver.ExcludedMd5,
                    IconIndex = driver.IconIndex,
                    InstalledDate = driver.InstalledDate.ToString(),
                    InstalledPublisher = driver.InstalledPublisher,
                    InstalledRank = driver.InstalledRank,
                    InstalledVersion = driver.InstalledVersion,
                    InstallId = driver.InstallId,
                    IsConnected = driver.IsConnected.ToString(),
                    IsIgnored = driver.IsIgnored.ToString(),
                    IsInstalledSigned = driver.IsInstalledSigned.ToString(),
                    IsOutdated = driver.IsOutdated.ToString(),
                    NodeStatus = driver.nodeStatus
                };
                // Each id is followed by a comma and appended to whatever the field already holds.
                // For example, ids A and B added to an empty field give "A,B,", so readers must
                // ignore the trailing empty entry when splitting.
                foreach (var driverId in driver.HardwareIds)
                {
                    driverHistoryInfo.HardwareId += String.Format("{0},", driverId);
                }
                foreach (var compatibleId in driver.CompatibleIds)
                {
                    driverHistoryInfo.CompatibleId += String.Format("{0},", compatibleId);
                }
                // The snapshot is stored first; if this call throws, the history row below is
                // never written.
                this.cSQliteCoreObj.AddDriverInformation(driverHistoryInfo);
                DriverHistory driverHistory = new DriverHistory
                {
                    Type = type.ToString(),
                    Date = DateTime.Now.ToString(),
                    InstallId = driver.InstallId
                };
                this.cSQliteCoreObj.AddHistory(driverHistory);

            }
            catch (Exception ex)
            {
                // Any failure, including a null driver or a null id collection, is logged and
                // swallowed. The calling rollback or uninstall therefore still returns its own
                // result even if no history was written.
                GlobalObjects.AppLogger.LogException("AddInformationToHistory", ex);
            }
        }
    }
}
