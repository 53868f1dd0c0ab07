// Stand-in for the product's servers, served on http://127.0.0.1:8765/ (HttpListener). It answers what the engine calls:
//   POST product/getklist, product/getstatus, aserv/geturlsnew.aspx : the driver and component catalogue (data/catalogue.xml),
//        in the engine's form: JSON DriversModel{Drivers} carrying CryptographyHelper-encrypted XML both ways;
//   GET  update/*.xml, update/*.txt : the update XML (offers, updates, phone, patching, nag configuration), action centre, phone;
//   GET  partners/products.xml : the partner products the finish page offers to install (the catalogue's products, as List<cUpgrade>);
//   GET  aserv/getcountry.aspx, aserv/getip.aspx, aserv/getparams.aspx?ip= : country code, caller's IP, campaign parameters (INI);
//   GET  plans/?cnc=..&pro=.. : plan prices for a country (data/plans.json), always unpaid;
//   POST act/FindRegStatusNew, act/SerialInstallNew : activation, which always refuses the key;
//   POST vendor/getimage, GET images/* : the vendor image; POST logs/upload : the driver log upload, kept under uploads/ beside the stand-in;
//   GET/HEAD files/* : downloads, with byte ranges for resumed downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.DriverLib.InfParser;
using BelbeRio.Settings;

namespace ServerStandIn
{
    public class StandInServer
    {
        public const string DefaultPrefix = "http://127.0.0.1:8765/";

        private readonly HttpListener oListener = new HttpListener();
        private readonly string sDataDir;
        private Thread oThread;

        /// <summary>Number of log files uploaded, and the last one's text.</summary>
        public int nUploads;
        public string sLastUpload;

        /// <summary>The folder the uploaded log files are kept in (uploads/ beside the stand-in).</summary>
        public readonly string sUploadDir = Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "uploads");

        public StandInServer(string sPrefix = DefaultPrefix, string sDataPath = null)
        {
            sDataDir = sDataPath ?? Path.Combine(Path.GetDirectoryName(typeof(StandInServer).Assembly.Location), "data");
            oListener.Prefixes.Add(sPrefix);
        }

        public void Start()
        {
            oListener.Start();
            oThread = new Thread(Listen) { IsBackground = true, Name = "ServerStandIn" };
            oThread.Start();
        }

        public void Stop()
        {
            try { oListener.Stop(); oListener.Close(); } catch (Exception) { }
        }

        private void Listen()
        {
            while (oListener.IsListening)
            {
                HttpListenerContext oCtx;
                try { oCtx = oListener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(oCtx));
            }
        }

        private void Serve(HttpListenerContext oCtx)
        {
            var oResp = oCtx.Response;
            try
            {
                string sPath = oCtx.Request.Url.AbsolutePath.Trim('/').ToLowerInvariant();
                Console.WriteLine("{0} {1}", oCtx.Request.HttpMethod, oCtx.Request.Url.PathAndQuery);
                if (sPath == "product/getklist")
                    Reply(oResp, CatalogueCall(oCtx.Request, GetDriverUpdates));
                else if (sPath == "product/getstatus")
                    Reply(oResp, CatalogueCall(oCtx.Request, GetComponentUpdates));
                else if (sPath == "aserv/geturlsnew.aspx")
                    Reply(oResp, CatalogueCall(oCtx.Request, RenewUrls));
                else if (sPath == "plans")
                    Reply(oResp, GetPlan(oCtx.Request.QueryString["cnc"]));
                else if (sPath == "act/findregstatusnew" || sPath == "act/serialinstallnew")
                    Reply(oResp, Refuse(ReadBody(oCtx.Request)));
                else if (sPath == "vendor/getimage")
                    Reply(oResp, GetVendorImage(ReadBody(oCtx.Request)));
                else if (sPath == "logs/upload")
                    Reply(oResp, TakeUpload(oCtx.Request));
                else if (sPath == "aserv/getcountry.aspx")
                    SendFile(oCtx, Path.Combine(sDataDir, "country.txt"), false);
                else if (sPath == "aserv/getip.aspx")
                    Reply(oResp, oCtx.Request.RemoteEndPoint.Address.ToString());
                else if (sPath == "aserv/getparams.aspx")
                    SendFile(oCtx, Path.Combine(sDataDir, "params.ini"), false);
                else if (sPath == "partners/products.xml")
                    Reply(oResp, GetPartnerProducts("http://" + oCtx.Request.Url.Authority + "/"));
                else if (sPath.StartsWith("update/"))
                    SendFile(oCtx, Path.Combine(sDataDir, Path.GetFileName(sPath)), false);
                else if (sPath.StartsWith("files/") || sPath.StartsWith("images/"))
                    SendFile(oCtx, Path.Combine(sDataDir, "files", Path.GetFileName(sPath)), true);
                else
                    oResp.StatusCode = 404;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                oResp.StatusCode = 500;
            }
            finally
            {
                try { oResp.Close(); } catch (Exception) { }
            }
        }

        #region driver catalogue

        /// <summary>Reads the posted DriversModel, decrypts its XML, lets the handler answer, and encrypts the answer back.</summary>
        private string CatalogueCall(HttpListenerRequest oReq, Func<string, string, string> fnAnswer)
        {
            DriversModel oIn = FromJson<DriversModel>(ReadBody(oReq));
            string sXml = GlobalObjects.CryptographyHelper.DecryptText(oIn.Drivers);
            string sAnswer = fnAnswer(sXml, "http://" + oReq.Url.Authority + "/");
            return ToJson(new DriversModel { Drivers = sAnswer == null ? null : GlobalObjects.CryptographyHelper.EncryptText(sAnswer) });
        }

        private XElement Catalogue()
        {
            return XElement.Load(Path.Combine(sDataDir, "catalogue.xml"));
        }

        /// <summary>Each posted driver whose hardware or compatible id the catalogue holds with a newer date or version
        /// is answered, under the posted driver id, with the catalogue's package.</summary>
        private string GetDriverUpdates(string sXml, string sBase)
        {
            SystemDrivers oSys = InfFileParser.XmlUpdateDeSerialize<SystemDrivers>(sXml);
            var oResult = new SystemDriverResponse();
            XElement oCatalogue = Catalogue();
            foreach (Driver oDrv in oSys.Drivers)
            {
                var lsIds = oDrv.HardwareIds.Concat(oDrv.CompatibleIds).Where(x => !string.IsNullOrEmpty(x)).Select(x => x.ToUpperInvariant()).ToList();
                XElement oEntry = oCatalogue.Elements("driver").FirstOrDefault(x => lsIds.Contains(((string)x.Attribute("hwid")).ToUpperInvariant()));
                if (oEntry == null || !IsNewer(oEntry, oDrv.DrvDate, oDrv.Version))
                    continue;
                string sFile = (string)oEntry.Attribute("file");
                oResult.DriversRes.Add(new DriversResponse
                {
                    DrvId = oDrv.DrvId,
                    DrvDate = (string)oEntry.Attribute("date"),
                    Version = (string)oEntry.Attribute("version"),
                    rank = (string)oEntry.Attribute("rank"),
                    Provider = (string)oEntry.Attribute("provider"),
                    inf = (string)oEntry.Attribute("inf"),
                    CatalogFile = (string)oEntry.Attribute("cat"),
                    url = FileUrl(sBase, sFile),
                    md5 = FileMd5(sFile),
                    trustPub = (bool?)oEntry.Attribute("trusted") ?? false,
                });
            }
            return InfFileParser.XmlSerialize(oResult);
        }

        private static bool IsNewer(XElement oEntry, DateTime dtInst, string sInstVersion)
        {
            Version vInst, vAvail;
            if (dtInst.Date < (DateTime)oEntry.Attribute("date"))
                return true;
            return Version.TryParse(sInstVersion, out vInst) && Version.TryParse((string)oEntry.Attribute("version"), out vAvail) && vAvail > vInst;
        }

        /// <summary>The components the catalogue holds for the posted target; the client compares them with what is installed.</summary>
        private string GetComponentUpdates(string sXml, string sBase)
        {
            SystemComponents oSys = InfFileParser.XmlUpdateDeSerialize<SystemComponents>(sXml);
            var oResult = new ComponentResult();
            foreach (XElement oEntry in Catalogue().Elements("component"))
            {
                string sOffice = (string)oEntry.Attribute("office");
                if (sOffice != null && sOffice != oSys.msOfficeVersion)
                    continue;
                string sFile = (string)oEntry.Attribute("file");
                oResult.ComponentResponseResult.Add(new ComponentResponse
                {
                    Id = (int)oEntry.Attribute("id"),
                    Guid = (string)oEntry.Attribute("guid"),
                    Date = (string)oEntry.Attribute("date"),
                    AvailableVersion = (string)oEntry.Attribute("version"),
                    url = FileUrl(sBase, sFile),
                    InstallCommandLine = (string)oEntry.Attribute("command") ?? "",
                    DisplayName = (string)oEntry.Attribute("name"),
                    Publisher = (string)oEntry.Attribute("publisher"),
                    Size = (int)FileSize(sFile),
                    Hash = FileMd5(sFile),
                    compType = (int)oEntry.Attribute("type"),
                });
            }
            return InfFileParser.XmlSerialize(oResult);
        }

        /// <summary>The catalogue's partner products, each with its file's URL, MD5 and size, in the form the finish page reads.</summary>
        private string GetPartnerProducts(string sBase)
        {
            return InfFileParser.XmlSerialize(Catalogue().Elements("product").Select(oEntry =>
            {
                string sFile = (string)oEntry.Attribute("file");
                return new BelbeRio.Upgrader.cUpgrade
                {
                    UpgradeUrl = FileUrl(sBase, sFile),
                    Md5Hash = FileMd5(sFile),
                    UpgradeName = (string)oEntry.Attribute("name"),
                    UpdateType = BelbeRio.Upgrader.eUpgradeType.AppOfferUpdate,
                    UpdateVersion = (string)oEntry.Attribute("version"),
                    FileLength = FileSize(sFile),
                    Key = (string)oEntry.Attribute("key"),
                };
            }).ToList());
        }

        /// <summary>Gives each posted download URL a fresh expiry.</summary>
        private string RenewUrls(string sXml, string sBase)
        {
            DriverUrlsViewModel oUrls = InfFileParser.XmlUpdateDeSerialize<DriverUrlsViewModel>(sXml);
            foreach (DriverUrl oUrl in oUrls.DriverUrls)
            {
                string sFile = Path.GetFileName(new Uri(oUrl.Url).AbsolutePath);
                oUrl.Url = FileUrl(sBase, sFile);
            }
            return InfFileParser.XmlSerialize(oUrls);
        }

        private static string FileUrl(string sBase, string sFile)
        {
            long nExpiry = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + 86400;
            return string.Format("{0}files/{1}?e={2}&s={3}", sBase, sFile, nExpiry, (sFile + nExpiry).GetHashCode().ToString("x8"));
        }

        private long FileSize(string sFile)
        {
            string sPath = Path.Combine(sDataDir, "files", sFile ?? "");
            return File.Exists(sPath) ? new FileInfo(sPath).Length : 0;
        }

        private string FileMd5(string sFile)
        {
            string sPath = Path.Combine(sDataDir, "files", sFile ?? "");
            if (!File.Exists(sPath))
                return "";
            using (var oMd5 = MD5.Create())
            using (var oStream = File.OpenRead(sPath))
                return string.Concat(oMd5.ComputeHash(oStream).Select(b => b.ToString("x2")));
        }

        #endregion

        #region plans, activation, vendor image, log upload

        /// <summary>The plan prices for the country (or the file's default). Nothing here marks a plan as bought.</summary>
        private string GetPlan(string sCountry)
        {
            var oPlans = FromJson<Dictionary<string, PlanInfo>>(File.ReadAllText(Path.Combine(sDataDir, "plans.json")), true);
            PlanInfo oPlan;
            if (string.IsNullOrEmpty(sCountry) || !oPlans.TryGetValue(sCountry.ToUpperInvariant(), out oPlan))
                oPlan = oPlans["DEFAULT"];
            oPlan.ccode = string.IsNullOrEmpty(sCountry) ? oPlan.ccode : sCountry.ToUpperInvariant();
            return ToJson(oPlan);
        }

        /// <summary>Activation always refuses: the key is unknown to this server.</summary>
        private static string Refuse(string sBody)
        {
            return "{\"ret\":5,\"SlInf\":{\"slst\":3,\"slty\":0,\"vd\":0,\"mct\":0}}";
        }

        private string GetVendorImage(string sBody)
        {
            SystemInfoViewModel oInfo = FromJson<SystemInfoViewModel>(sBody);
            string sMaker = (oInfo.BoardManufacturer ?? "").Trim().ToLowerInvariant();
            XElement oCatalogue = Catalogue();
            XElement oVendor = oCatalogue.Elements("vendor").FirstOrDefault(x => sMaker.Contains((string)x.Attribute("match")))
                ?? oCatalogue.Elements("vendor").First(x => (string)x.Attribute("match") == "");
            return ToJson(new SystemImageViewModel { Logo = (string)oVendor.Attribute("logo"), Model = (string)oVendor.Attribute("model") });
        }

        /// <summary>Keeps the posted file (the multipart form WebClient.UploadFile sends) under uploads/ as
        /// &lt;time&gt;-&lt;number&gt;-&lt;its name&gt; and acknowledges it with the name it is kept under and its size.</summary>
        private string TakeUpload(HttpListenerRequest oReq)
        {
            byte[] bBody;
            using (var oMem = new MemoryStream())
            {
                oReq.InputStream.CopyTo(oMem);
                bBody = oMem.ToArray();
            }
            string sName = "upload.log";
            int nStart = 0, nLength = bBody.Length;
            string sType = oReq.ContentType ?? "";
            int nAt = sType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            // Only the first part of a multipart body is kept, and any later parts are dropped.
            // The body is decoded as Latin-1 (code page 28591), which maps each byte to one char,
            // so text offsets index bBody directly.
            if (sType.StartsWith("multipart/form-data") && nAt >= 0)
            {
                string sText = Encoding.GetEncoding(28591).GetString(bBody);
                // nAt + 9 skips "boundary=". Each delimiter line in the body is "--" followed by
                // that boundary.
                string sBoundary = "--" + sType.Substring(nAt + 9).Trim('"');
                int nHead = sText.IndexOf(sBoundary);
                int nData = nHead < 0 ? -1 : sText.IndexOf("\r\n\r\n", nHead);
                int nEnd = nData < 0 ? -1 : sText.IndexOf("\r\n" + sBoundary, nData);
                if (nEnd < 0)
                    throw new InvalidDataException("log upload: no file part");
                int nFile = sText.IndexOf("filename=\"", nHead, nData - nHead);
                if (nFile >= 0)
                    sName = Path.GetFileName(sText.Substring(nFile + 10, sText.IndexOf('"', nFile + 10) - nFile - 10));
                // The 4 skips the blank line (CRLF CRLF) that ends the part headers. nLength stops
                // before the CRLF that comes ahead of the next delimiter.
                nStart = nData + 4;
                nLength = nEnd - nStart;
            }
            int nNumber = Interlocked.Increment(ref nUploads);
            Directory.CreateDirectory(sUploadDir);
            string sKept = string.Format("{0:yyyyMMdd-HHmmss}-{1}-{2}", DateTime.UtcNow, nNumber, sName);
            using (var oFile = File.Create(Path.Combine(sUploadDir, sKept)))
                oFile.Write(bBody, nStart, nLength);
            sLastUpload = Encoding.UTF8.GetString(bBody, nStart, nLength);
            Console.WriteLine("log upload kept as {0} ({1} bytes)", Path.Combine(sUploadDir, sKept), nLength);
            return ToJson(new DriversModel { Drivers = string.Format("received {0} ({1} bytes)", sKept, nLength) });
        }

        #endregion

        #region HTTP helpers

        private static string ReadBody(HttpListenerRequest oReq)
        {
            using (var oReader = new StreamReader(oReq.InputStream, Encoding.UTF8))
                return oReader.ReadToEnd();
        }

        private static void Reply(HttpListenerResponse oResp, string sBody)
        {
            byte[] bData = Encoding.UTF8.GetBytes(sBody);
            oResp.ContentType = "application/json; charset=utf-8";
            oResp.ContentLength64 = bData.Length;
            oResp.OutputStream.Write(bData, 0, bData.Length);
        }

        /// <summary>Sends a data file; with bRanges, answers HEAD with its length and a Range request with the rest from the offset.</summary>
        private static void SendFile(HttpListenerContext oCtx, string sPath, bool bRanges)
        {
            var oResp = oCtx.Response;
            if (!File.Exists(sPath))
            {
                oResp.StatusCode = 404;
                return;
            }
            byte[] bData = File.ReadAllBytes(sPath);
            long nFrom = 0;
            string sRange = oCtx.Request.Headers["Range"];
            // Only the start N of "bytes=N-M" is read. M is ignored and everything from N is sent,
            // so "bytes=0-499" on a 2000-byte file gets all 2000 bytes with status 200, where HTTP
            // allows 500 bytes with 206. A suffix range such as "bytes=-500" makes long.Parse
            // throw, and the request then ends with 500.
            if (bRanges && sRange != null && sRange.StartsWith("bytes="))
            {
                nFrom = long.Parse(sRange.Substring(6).Split('-')[0]);
                if (nFrom > 0)
                {
                    oResp.StatusCode = 206;
                    oResp.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", nFrom, bData.Length - 1, bData.Length));
                }
            }
            oResp.ContentType = sPath.EndsWith(".xml") ? "text/xml" : "application/octet-stream";
            oResp.ContentLength64 = bData.Length - nFrom;
            if (oCtx.Request.HttpMethod != "HEAD")
                oResp.OutputStream.Write(bData, (int)nFrom, (int)(bData.Length - nFrom));
        }

        private static T FromJson<T>(string sJson, bool bSimpleDictionary = false)
        {
            var oSettings = new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = bSimpleDictionary };
            using (var oStream = new MemoryStream(Encoding.UTF8.GetBytes(sJson)))
                return (T)new DataContractJsonSerializer(typeof(T), oSettings).ReadObject(oStream);
        }

        private static string ToJson<T>(T oObj)
        {
            using (var oStream = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(T)).WriteObject(oStream, oObj);
                return Encoding.UTF8.GetString(oStream.ToArray());
            }
        }

        #endregion
    }
}
