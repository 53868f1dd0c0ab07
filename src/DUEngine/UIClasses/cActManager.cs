/*
 * Registers or checks a product key against a remote service. InstallKey and CheckActivation both
 * pass the URL and key to PostJsonData, which builds a cRegKeyInput through GetInputData, POSTs it
 * as JSON and deserializes the reply into cRetModel. Each call reports twice: an eRetVal for
 * whether a reply was read, and the server's own RetCode and serial details inside cRetModel.
 * Failures are logged through GlobalObjects.AppLogger rather than thrown.
 */
using BelbeRio.Base;
using BelbeRio.Utility;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using static TALREVIK.DUEngine.UIClasses.CEnumServ;

namespace TALREVIK.DUEngine.UIClasses
{
    public class cActManager
    {
        #region Activation and serial request

        /// <summary>
        /// Sends install serial information to Sales server for registration of serial 
        /// </summary>
        internal CEnumServ.eRetVal InstallKey(string sServiceURL, string sKey, out cRetModel oRetModel)
        {
            cRetModel oLclRetModel = null;
            CEnumServ.eRetVal ret = CEnumServ.eRetVal.FailedUnknown;
            try
            {
                // Success here means only that a reply was read and parsed, so callers must still
                // inspect oRetModel.RetCode and SerialInfo for the server's verdict.
                oLclRetModel = PostJsonData(sServiceURL, sKey, out ret);
                oRetModel = oLclRetModel;
                return ret;
            }
            catch (Exception e)
            {
                // Reached only if PostJsonData lets an exception escape; ret then keeps
                // FailedUnknown and oRetModel is null.
                GlobalObjects.AppLogger.LogException("UIRegResource.InstallKey",e);
                oRetModel = oLclRetModel;
                return ret;
            }
        }

        /// <summary>
        /// Check whether the key exists or not for the given key
        /// </summary>
        internal CEnumServ.eRetVal CheckActivation(string sServiceURL, string sKey, out cRetModel oRetModel)
        {
            CEnumServ.eRetVal ret = CEnumServ.eRetVal.FailedUnknown;
            cRetModel oLclRetModel = null;
            try
            {
                // GetInputData builds the same body as for InstallKey, so the two calls differ
                // only by the URL the caller passes.
                oLclRetModel = PostJsonData(sServiceURL, sKey, out ret);
                oRetModel = oLclRetModel;
                return ret;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("UIRegResource.CheckActivation", e);
                oRetModel = oLclRetModel;
                return ret;
            }
        }

        /// <summary>
        /// Posting data to sales server to avail serail activation
        /// </summary>
        private cRetModel PostJsonData(string sSrvURL, string sRegKey, out CEnumServ.eRetVal oRetVal)
        {
            cRetModel oSerRetModel = null;
            try
            {
                // Seeded so that, if the request fails before a reply is parsed, the caller gets a
                // model whose RetCode is 3 (FailedUnknown) instead of null.
                oSerRetModel = new cRetModel() { RetCode = (int)CEnumServ.eRetVal.FailedUnknown };
                string json = JsonConvert.SerializeObject(GetInputData(sRegKey));

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(sSrvURL);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";

                using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(json);
                }

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    // Replaces the seeded model entirely; Json.NET builds it through the default
                    // constructor, so a reply without a "ret" field ends with RetCode 1 (Success),
                    // not FailedUnknown.
                    oSerRetModel = JsonConvert.DeserializeObject<cRetModel>(streamReader.ReadToEnd());
                    oRetVal = CEnumServ.eRetVal.Success;
                }
            }
            catch (WebException we)
            {
                // Every WebException maps to NoInternet, including HTTP error statuses, because
                // GetResponse throws on a non-success status; those arrive as ProtocolError and
                // get an extra log line with the status.
                oRetVal = CEnumServ.eRetVal.NoInternet;
                if (we.Status == WebExceptionStatus.ProtocolError)
                {
                    GlobalObjects.AppLogger.
                        WriteLogVerbose("Some error occured, Error Message: {0}, Status: {1}", we.ToString(), we.Status);
                }
                GlobalObjects.AppLogger.WriteLogVerbose(we.ToString());
            }
            catch (Exception ex)
            {
                // Other failures, such as a malformed reply body, yield FailedUnknown while the
                // seeded model is still returned.
                oRetVal = CEnumServ.eRetVal.FailedUnknown;
                GlobalObjects.AppLogger.LogException("UIRegResource.PostJsonData", ex);
            }
            return oSerRetModel;
        }

        private cRegKeyInput GetInputData(string sRegKey)
        {
            cRegKeyInput oKeyInput = null;

            try
            {
                oKeyInput = new cRegKeyInput();
                // pid is the numeric value of ePro.WELRIVEL written as a decimal string, not the
                // member name.
                oKeyInput.pid = Convert.ToString((int)ePro.WELRIVEL);
                oKeyInput.srl = sRegKey;
                // If reading the MAC address throws, the catch returns this object with pid and
                // srl set, mcacrc null and insdt 0, and it is still serialized and sent.
                oKeyInput.mcacrc = Convert.ToString(NativeWin32Calls.GetMACAddress().GetCrcInt64());
                // insdt is 1 for both callers.
                oKeyInput.insdt = 1;
            }
            catch (Exception e)
            {
                GlobalObjects.AppLogger.LogException("UIRegResource.GetInput", e);
            }
            return oKeyInput;
        }

        #endregion
    }

    [Serializable]
    public class cRetModel
    {
        [JsonProperty("SlInf")]
        public cSerialDetail SerialInfo { get; set; }

        private int? _RetCode;
        [JsonProperty("ret")]
        public int? RetCode
        {
            get { return _RetCode; }
            set { _RetCode = value; }
        }

        public cRetModel()
        {
            // Defaults to Success (1); PostJsonData overrides this with FailedUnknown before
            // sending.
            this._RetCode = (int)eRetVal.Success;
        }
    }

    [Serializable]
    public class cSerialDetail
    {
        [JsonProperty("slst")]
        public int SerialStatus { get; set; }

        [JsonProperty("slty")]
        public int? SerialType { get; set; }

        private Nullable<DateTime> _Activationdate;

        [JsonProperty("atd")]
        public Nullable<DateTime> Actdate
        {
            get
            {
                return _Activationdate;
            }
            set
            {
                // SpecifyKind only relabels the value as UTC without shifting it, so an incoming
                // 10:00 stays 10:00 whatever Kind it arrived with.
                _Activationdate = value != null ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : value;
            }
        }
        [JsonProperty("vd")]
        public int? ValidDays { get; set; }

        [JsonProperty("mct")]
        public int? MachineCountAct { get; set; }
    }


    public class CEnumServ
    {
        public enum eKeyType
        {
            None = 0,
            PaidSubscription = 1,
            FreeSubscription = 2,
            ExtendedSubscription = 3
        }
        public enum ESerialStats
        {
            None = 0,
            SerialActive = 1,
            SerialActiveSuccess = 2,
            InvalidSerial = 3,
            ExpiredSerial = 4,
            PCLimitExceeded = 5,
            SerialBlkListed = 6,
            NoConnection = 7,
            ActiveSerialAlrdyUsed = 8,
            Unknown = 9,
        }
        private ESerialStats _SerialStatus;
        [System.Runtime.Serialization.DataMember]
        public ESerialStats SerialStatus
        {
            get { return _SerialStatus; }
            set { _SerialStatus = value; }
        }

        private eRetVal _RetCode;
        [System.Runtime.Serialization.DataMember]
        public eRetVal RetCode
        {
            get { return _RetCode; }
            set { _RetCode = value; }
        }

        /// <summary>
        /// Because numbering starts at 1, FailedSqlError is 2, FailedUnknown 3, NoInternet 4,
        /// KEY_NOT_EXIST 5 and InvalidParams 6.
        /// </summary>
        public enum eRetVal
        {
            /// <summary>
            /// Transaction success
            /// </summary>
            Success = 1, //having 1,else it will conflict with cnP_
            /// <summary>
            /// Sql Exception
            /// </summary>
            FailedSqlError,
            /// <summary>
            /// Unknown error please check the logs to resolve
            /// </summary>
            FailedUnknown,
            /// <summary>
            /// whever trying to connect through Ipv6 or ipv4 and if there is no internet or anyother probelm
            /// which cannot resolve by user at this moment
            /// </summary>
            NoInternet,
            /// <summary>
            /// When we are trying to check whether key is valid or not and the key doesn't exist
            /// </summary>
            KEY_NOT_EXIST,
            /// <summary>
            /// The parameters passed which are doesn't meets the 
            /// </summary>
            InvalidParams
        }
    }

    /// <summary>
    /// Contains the registration key entered by user and Machine mackaddress(CRC)
    /// </summary>
    [Serializable]
    public class cRegKeyInput
    {
        public string pid { get; set; }

        public string srl { get; set; }

        public string mcacrc { get; set; }

        public int insdt { get; set; }
    }

}
