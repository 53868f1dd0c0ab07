/*
 * Keeps the product's registration state (trial, registered, expired) as a serialized RegDetails
 * blob in a binary value under a machine-wide registry key, whose path comes from hashing the
 * company and product names. GetActivationDetailsFromReg loads that blob and downgrades a
 * registration whose days have run out. It replaces a missing or unreadable blob with defaults and
 * writes the result back through SetActivationDetailsFromReg. SetActivationDetailsFromReg
 * serializes the record, writes it, copies the registered and expired flags to common values for
 * the uninstaller, and then refreshes the cached regDetails. RegDetails works out its day counts
 * from the current clock each time they are read.
 */
using BelbeRio.Utility;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace BelbeRio.Base
{
    #region Structure
    /// <summary>
    /// Serializable because LicenseManager turns instances into bytes with ObjectToByteArray and
    /// back with ByteArrayToObject to store them in a binary registry value.
    /// </summary>
    [Serializable]
    public class RegDetails
    {
        private eRegStats _RegStatus;
        private bool _IsRegistered;
        private bool _IsExprired;
        /// <summary>
        /// These fields keep the last computed or assigned day counts; the getters overwrite them
        /// only when the dates they need are set, otherwise the stored value is returned unchanged.
        /// </summary>
        private int _DaysInstalled,_DaysRegistered,_DaysRemaining;

        public eRegStats RegStatus { get { return _RegStatus; } set { _RegStatus = value; } }
        /// <summary>
        /// IsRegistered and IsExprired are worked out from RegStatus alone, e.g. TrialExpired gives
        /// IsExprired true and IsRegistered false.
        /// </summary>
        public bool IsRegistered { get { return RegStatus == eRegStats.Registered; } set { _IsRegistered = value; } }
        public bool IsExprired { get { return RegStatus == eRegStats.SubscriptionExpired || RegStatus == eRegStats.TrialExpired; } set { _IsExprired = value; } }
        public int DaysInstalled { get
            {
                // MinValue means no install date was recorded. Days truncates, so an install 2.9
                // days ago gives 2.
                if (InstallDate != DateTime.MinValue)
                    _DaysInstalled = DateTime.Now.Subtract(InstallDate).Days;
                return _DaysInstalled;
            } set { _DaysInstalled = value; } } 
        public int DaysRegistered { get {
                // Convert.ToInt32 rounds TotalDays to the nearest integer, unlike DaysInstalled's
                // truncation: 2.6 days gives 3.
                if (RegStatus == eRegStats.Registered && RegisterDate != DateTime.MinValue)
                    _DaysRegistered = Convert.ToInt32(DateTime.Now.Subtract(RegisterDate).TotalDays);
                return _DaysRegistered;
            } set { _DaysRegistered = value; } }
        public int DaysRemaining
        {
            set { _DaysRemaining = value; }
            get
            {
                // Example: Validity 365, registered 300.4 days ago gives 365 - 300 = 65;
                // registered 365.6 days ago gives 365 - 366 = -1, which
                // GetActivationDetailsFromReg treats as expired because it is <= 0.
                if (RegStatus == eRegStats.Registered && RegisterDate != DateTime.MinValue)
                   _DaysRemaining = Validity -  Convert.ToInt32(DateTime.Now.Subtract(RegisterDate).TotalDays);
                return _DaysRemaining;
            }
        }
        public DateTime RegisterDate { get; set; }
        public DateTime InstallDate { get; set; }
        public int Validity { get; set; }
        /// <summary>
        /// With no RegisterDate set this is DateTime.MinValue plus Validity days.
        /// </summary>
        public DateTime ValidTill { get { return RegisterDate.AddDays(Validity); } }
        public DateTime? LastValidityChecked { get; set; }
        public string ActivationKey { get; set; }

        public RegDetails()
        {
            // New records start as Trial, so they report neither registered nor expired until a
            // status is assigned.
            _RegStatus = eRegStats.Trial;//set default registration status
        }
    }
    #endregion Structure

    /// <summary>
    /// Provides basic Licence Management
    /// Read\Save Registry values
    /// </summary>
    public class LicenseManager
    {
        private string sEncKey;
        private string sARKey;
        private string sRootKey;
        private RegDetails _regDetails;

        public LicenseManager()
        {
            sEncKey = "";
            sARKey = "";
            sRootKey = "";
            // sEncKey is the password passed to Hash16Encrypt; changing any fragment changes the
            // derived registry path, and data stored under the old path would no longer be found.
            sEncKey = new StringBuilder().Append(@"Global\")
                .Append(@"{")
                .Append("ENC_KEY_PART_1")
                .Append("ENC_KEY_PART_2")
                .Append("ENC_KEY_PART_3")
                .Append("ENC_KEY_PART_4")
                .Append(@"}")
                .Append(@"Global\").ToString();
            // Each part is a 16-character Hash16Encrypt result, so the same company and product
            // names always map to the same subkey pair.
            sARKey = string.Format(@"{0}\{1}", cEncryptDecrypt.Hash16Encrypt(GlobalObjects.GetCompanyName(), sEncKey),
                                                cEncryptDecrypt.Hash16Encrypt(GlobalObjects.GetProductName(), sEncKey));

            sRootKey = @"SOFTWARE\\" + sARKey;
        }

        /// <summary>
        /// Product Activation Values for Specific User
        /// </summary>
        public string GetUserActivationRegKey()
        {
            // Registry.GetValue and SetValue take a full key name starting with the hive, which is
            // why the hive is part of the string.
            return string.Format(@"{0}\{1}", @"HKEY_CURRENT_USER\Software", sRootKey);
        }

        /// <summary>
        /// Product Activation Values for Machine
        /// </summary>
        public string GetCommonActivationRegKey()
        {
            return string.Format(@"{0}\{1}", @"HKEY_LOCAL_MACHINE\Software", sRootKey);
        }

        /// <summary>
        /// Registry.GetValue returns null when the key is missing and defaultVal when only the
        /// value is missing; null becomes default(T) before Convert.ChangeType, which returns a
        /// byte[] that already has the target type unchanged.
        /// </summary>
        public T GetCommonActivationRegValue<T>(string ValueName, object defaultVal)
        {
            object oRetval = Registry.GetValue(GetCommonActivationRegKey(), ValueName, defaultVal);
            if (oRetval == null)
                oRetval = default(T);
            return (T)Convert.ChangeType(oRetval, typeof(T)); ;
        }

        public void SetCommonActivationRegValue<T>(string ValueName, T setVal, RegistryValueKind oKind)
        {
            // Registry.SetValue creates the key if it is missing; writing under HKEY_LOCAL_MACHINE
            // usually needs administrative rights and throws otherwise, which
            // SetActivationDetailsFromReg catches and logs.
            Registry.SetValue(GetCommonActivationRegKey(), ValueName, setVal, oKind);
        }

        /// <summary>
        /// A null result goes straight to Convert.ChangeType, which returns null for reference
        /// types such as byte[] and throws for value types.
        /// </summary>
        public T GetUserActivationRegValue<T>(string ValueName, object defaultVal)
        {
            return (T)Convert.ChangeType(Registry.GetValue(GetUserActivationRegKey(), ValueName, defaultVal), typeof(T));
        }

        /// <summary>
        /// Sets User Activation registry value
        /// </summary>
        public void SetUserActivationRegValue<T>(string ValueName, T setVal, RegistryValueKind oKind)
        {
            Registry.SetValue(GetUserActivationRegKey(), ValueName, setVal, oKind);
        }

        #region Machine Activation Values
        /// <summary>
        /// Cached state, null until GetActivationDetailsFromReg or SetActivationDetailsFromReg
        /// assigns it.
        /// </summary>
        public RegDetails regDetails { get { return _regDetails; } set { _regDetails = value; } }

        /// <summary>
        /// Read Machine Activation Values to Registration Structure
        /// </summary>
        public void GetActivationDetailsFromReg()
        {
            try
            {
                byte[] data = GetCommonActivationRegValue<byte[]>(GlobalConstants.ACTIVATIONVERIFYREGVALUE, null);
                if (data != null)
                {
                    try
                    {
                        regDetails = (RegDetails)data.ByteArrayToObject();

                        // A Registered record with DaysRemaining <= 0 is downgraded and persisted.
                        // A Trial record on a preregistered build is replaced with a fresh
                        // registered default. Any other record is kept as read.
                        if (regDetails.RegStatus == eRegStats.Registered && regDetails.DaysRemaining <= 0)
                        {
                            regDetails.RegStatus = eRegStats.SubscriptionExpired;
                            SetActivationDetailsFromReg(regDetails);
                        }
                        else if (regDetails.RegStatus == eRegStats.Trial && GlobalObjects.PREREGISTEREDBUILD == true)
                        {
                            regDetails = GetRegDefaults();
                            SetActivationDetailsFromReg(regDetails);
                        }


                        //Put registration details to uninstaller

                        SetDetailForUninstaller(regDetails);
                    }
                    catch (Exception ex)
                    {
                        // A failed deserialization or cast, or a failed write above, falls back to
                        // defaults that overwrite the stored blob.
                        regDetails = GetRegDefaults();
                        SetActivationDetailsFromReg(regDetails);
                    }
                }
                else
                {
                    data = GetUserActivationRegValue<byte[]>(GlobalConstants.ACTIVATIONVERIFYREGVALUE, null);
                    // With no machine-wide blob, fresh defaults are written, so the install date
                    // recorded is the current time.
                    regDetails = GetRegDefaults();
                    SetActivationDetailsFromReg(regDetails);
                }
            }
            catch (Exception enew)
            {
                // Logs registry or conversion failures; regDetails then keeps its earlier value,
                // which may be null.
                GlobalObjects.AppLogger.LogException(BelbeRio.LMLResources.MIS_SETTINGS, enew);
            }
        }

        /// <summary>
        /// Preregistered builds get a Registered record valid 365 days from now with a fixed key
        /// hash; all other builds get a Trial starting now.
        /// </summary>
        internal RegDetails GetRegDefaults()
        {
            RegDetails oDetails = null;
            if (GlobalObjects.PREREGISTEREDBUILD == true)
            {
                oDetails = new RegDetails()
                {
                    RegStatus = eRegStats.Registered,
                    InstallDate = DateTime.Now,
                    RegisterDate = DateTime.Now,
                    ActivationKey = GlobalConstants.BVANYPRODUCTKEYHASH,
                    Validity = 365
                };
            }
            else
            {
                oDetails = new RegDetails()
                {
                    RegStatus = eRegStats.Trial,
                    InstallDate = DateTime.Now                    
                };
            }

            return oDetails;
        }

        /// <summary>
        /// Write Machine Activation values
        /// </summary>
        /// <param name="oDetails"></param>
        public bool SetActivationDetailsFromReg(RegDetails oDetails)
        {
            // Returns true only after serialization, the registry write and the uninstaller flags
            // all succeed; the cache is updated last, so a failure leaves regDetails unchanged.
            bool bOneTimeusage = false;
            try
            {
                if (oDetails == null)
                {
                    return false;
                }

                byte[] data = oDetails.ObjectToByteArray();
                SetCommonActivationRegValue(GlobalConstants.ACTIVATIONVERIFYREGVALUE, data, RegistryValueKind.Binary);

                SetDetailForUninstaller(oDetails);

                regDetails = oDetails;
                bOneTimeusage = true;
            }
            catch (Exception enew)
            {
                GlobalObjects.AppLogger.LogException(BelbeRio.LMLResources.MIS_SETTINGS, enew);
            }
            return bOneTimeusage;
        }

        /// <summary>
        ///  Write Registration and Expiration details to be read from uninstaller registration details
        /// </summary>
        /// <param name="oDetails"></param>
        public void SetDetailForUninstaller(RegDetails oDetails)
        {
            if (oDetails != null)
            {
                // Flags are stored as DWORD 1 or 0 derived from RegStatus, e.g.
                // SubscriptionExpired writes 0 for registered and 1 for expired.
                GlobalObjects.SetCommonRegValue<int>(GlobalConstants.APPCOMMONISREGISTRATIONVALUENAME, oDetails.IsRegistered ? 1 : 0, RegistryValueKind.DWord);
                GlobalObjects.SetCommonRegValue<int>(GlobalConstants.APPCOMMONISEXPIRED, oDetails.IsExprired ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        #endregion Machine Activation Values
    }

}
