/*
 * Holds small predicates, selectors and actions over driver updates, component updates, INF
 * sections and entries, and USB device records, all shaped to be passed as delegates to LINQ
 * operators or event handlers. The methods of jp read only their argument and shared constants of
 * DriverClassLibrary. Classes jq to jz and ka each carry public fields that must be set before
 * their method runs, because the method reads those fields on every call. The INF helpers fall
 * into three groups: section and entry filters, value flatteners that split on valuesSplitter or
 * on commas, and trimming or normalising steps. ka.cnh builds a DriverUpdate with its download and
 * extraction paths, using the owning library held in cng.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using BelbeRio.DriverLib;
using System.Management;
using System.IO;
using Microsoft.Win32;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Concurrent;

using BelbeRio.Base;
using BelbeRio;
using BelbeRio.Utility;

using System.Timers;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.ServiceModel.Channels;
using System.Web;
using SysWin = System.Windows;
using Newtonsoft.Json;
using System.Web.Script.Serialization;


namespace BelbeRio.DriverLib
{
    public partial class DriverClassLibrary
    {
        private sealed partial class jp
        {
            /// <summary>
            /// Pairs the string, as key, with the result of GetMD5Hash on it; clj later reads back
            /// only the Value half of such a pair.
            /// </summary>
            internal KeyValuePair<string, string> ckc(string x)
            {
                return new KeyValuePair<string, string>(x, x.GetMD5Hash());
            }
            /// <summary>
            /// True once the driver package has been downloaded. ckf, ckh, ckj, cko and ckw apply
            /// the same test.
            /// </summary>
            internal bool ckd(DriverClassLibrary.DriverUpdate x)
            {
                return x.IsPackageDownloaded;
            }
            internal bool cke(DriverClassLibrary.ComponentUpdate x)
            {
                return x.IsPackageDownloaded;
            }
            internal bool ckf(DriverClassLibrary.DriverUpdate x)
            {
                return x.IsPackageDownloaded;
            }
            internal DriverInformation ckg(DriverClassLibrary.DriverUpdate x)
            {
                return x.DriverInfo;
            }
            internal bool ckh(DriverClassLibrary.DriverUpdate x)
            {
                return x.IsPackageDownloaded;
            }
            internal bool cki(DriverClassLibrary.DriverUpdate x)
            {
                // Reads bTrustedPublisher through DriverInfo, so DriverInfo must be non-null. ckl
                // is the exact negation, so the two split a list into trusted and untrusted
                // publishers.
                return x.DriverInfo.bTrustedPublisher;
            }
            internal bool ckj(DriverClassLibrary.DriverUpdate x)
            {
                return x.IsPackageDownloaded;
            }
            internal bool ckk(DriverClassLibrary.DriverUpdate x)
            {
                return x.IsPackageInstalled;
            }
            internal bool ckl(DriverClassLibrary.DriverUpdate x)
            {
                return !x.DriverInfo.bTrustedPublisher;
            }
            /// <summary>
            /// Marks a driver as current by clearing IsOutdated and stamping LastUpdateDate in UTC,
            /// not local time.
            /// </summary>
            internal void ckm(DriverInformation x)
            {
                x.IsOutdated = false;
                x.LastUpdateDate = DateTime.UtcNow;
            }
            internal bool ckn(DriverClassLibrary.ComponentUpdate x)
            {
                return x.IsPackageDownloaded;
            }
            internal bool cko(DriverClassLibrary.DriverUpdate x)
            {
                return x.IsPackageDownloaded;
            }
            internal bool ckp(DriverClassLibrary.DriverUpdate x)
            {
                return !x.IsPackageInstalled;
            }
            /// <summary>
            /// Drops the query string from the URL. The URL must contain '?': if it does not,
            /// IndexOf returns -1 and Remove(-1) throws ArgumentOutOfRangeException. For example,
            /// "…/pkg.zip?t=1" becomes "…/pkg.zip". ckr is identical.
            /// </summary>
            internal DriverUrl ckq(DriverInformation x)
            {
                return new DriverUrl
                {
                    DrvId = x.DriverId,
                    Url = x.Url.Remove(x.Url.IndexOf('?'))
                };
            }
            internal DriverUrl ckr(DriverInformation x)
            {
                return new DriverUrl
                {
                    DrvId = x.DriverId,
                    Url = x.Url.Remove(x.Url.IndexOf('?'))
                };
            }
            internal bool cks(DriverClassLibrary.DriverUpdate x)
            {
                return x.IsPackageInstalled;
            }
            internal bool ckt(DriverClassLibrary.ComponentUpdate x)
            {
                return x.IsPackageInstalled;
            }
            internal bool cku(DriverClassLibrary.DriverUpdate x)
            {
                return !x.IsPackageInstalled;
            }
            internal bool ckv(DriverClassLibrary.ComponentUpdate x)
            {
                return !x.IsPackageInstalled;
            }
            internal bool ckw(DriverClassLibrary.DriverUpdate x)
            {
                return x.IsPackageDownloaded;
            }
            internal bool ckx(DriverClassLibrary.ComponentUpdate x)
            {
                return x.IsPackageDownloaded;
            }
            /// <summary>
            /// Uses the driver id in its decimal string form, which is suitable as a string key.
            /// </summary>
            internal string cky(DriverInformation x)
            {
                return x.DriverId.ToString();
            }
            /// <summary>
            /// Uses ==, an ordinal case-sensitive match against VERSION, whereas the other section
            /// filters here ignore case.
            /// </summary>
            internal bool ckz(InfParser.InfSection x)
            {
                return x.Name == DriverClassLibrary.VERSION;
            }
            /// <summary>
            /// Prefix match that ignores case: any entry name that begins with CATALOGFILE,
            /// including one with extra trailing text, passes. The other entry filters require the
            /// whole name to match.
            /// </summary>
            internal bool cla(InfParser.InfEntry x)
            {
                return x.Name.StartsWith(DriverClassLibrary.CATALOGFILE, StringComparison.InvariantCultureIgnoreCase);
            }
            /// <summary>
            /// string.Compare with ignoreCase true compares under the current culture, and 0 means
            /// the names are equal apart from case.
            /// </summary>
            internal bool clb(InfParser.InfEntry x)
            {
                return string.Compare(x.Name, DriverClassLibrary.LAYOUTFILE, true) == 0;
            }
            internal bool clc(InfParser.InfSection x)
            {
                return string.Compare(x.Name, DriverClassLibrary.DESTINATIONDIRS, true) == 0;
            }
            internal bool cle(InfParser.InfEntry x)
            {
                return string.Compare(x.Name, DriverClassLibrary.DEFAULTDESTDIR, true) == 0;
            }
            /// <summary>
            /// Same test as cle. clh is its complement and keeps every entry of the section except
            /// DEFAULTDESTDIR.
            /// </summary>
            internal bool clf(InfParser.InfEntry x)
            {
                return string.Compare(x.Name, DriverClassLibrary.DEFAULTDESTDIR, true) == 0;
            }
            internal string clg(string p)
            {
                return p.Trim();
            }
            internal bool clh(InfParser.InfEntry x)
            {
                return string.Compare(x.Name, DriverClassLibrary.DEFAULTDESTDIR, true) != 0;
            }
            internal string cli(string x)
            {
                return x.Trim();
            }
            internal string clj(KeyValuePair<string, string> x)
            {
                return x.Value;
            }
            internal bool clk(InfParser.InfEntry x)
            {
                return string.Compare(x.Name, DriverClassLibrary.INCLUDE, true) == 0;
            }
            /// <summary>
            /// Flattens all values of an entry into single items by splitting each value with clm.
            /// The delegate is built on first use and stored in chj, so later calls reuse it
            /// instead of allocating again.
            /// </summary>
            internal IEnumerable<string> cll(InfParser.InfEntry x)
            {
                return ((IEnumerable<string>)x.Values).SelectMany(chj ?? (chj = new Func<string, IEnumerable<string>>(cer.clm)));
            }
            /// <summary>
            /// Splitting does not trim, so surrounding spaces stay on each piece; the Trim helpers
            /// such as cli and clq exist for that step.
            /// </summary>
            internal IEnumerable<string> clm(string v)
            {
                return v.Split(DriverClassLibrary.valuesSplitter);
            }
            internal bool cln(InfParser.InfEntry x)
            {
                return string.Compare(x.Name, DriverClassLibrary.NEEDS, true) == 0;
            }
            /// <summary>
            /// Same flattening as cll for NEEDS entries, with the delegate cached in chm and the
            /// splitting done by clp.
            /// </summary>
            internal IEnumerable<string> clo(InfParser.InfEntry x)
            {
                return ((IEnumerable<string>)x.Values).SelectMany(chm ?? (chm = new Func<string, IEnumerable<string>>(cer.clp)));
            }
            internal IEnumerable<string> clp(string v)
            {
                return v.Split(DriverClassLibrary.valuesSplitter);
            }
            internal string clq(string x)
            {
                return x.Trim();
            }
            internal bool clr(InfParser.InfEntry x)
            {
                return string.Compare(x.Name, DriverClassLibrary.COPYFILES, true) == 0;
            }
            /// <summary>
            /// Returns the raw values of a COPYFILES entry unsplit. The "@" filters below then
            /// separate single-file references from section lists.
            /// </summary>
            internal IEnumerable<string> cls(InfParser.InfEntry x)
            {
                return x.Values;
            }
            internal bool clt(InfParser.InfEntry x)
            {
                return string.Compare(x.Name, DriverClassLibrary.COPYFILES, true) == 0;
            }
            internal IEnumerable<string> clu(InfParser.InfEntry x)
            {
                return x.Values;
            }
            /// <summary>
            /// Values that start with "@" are handled by clw, and cly selects the rest. Together
            /// the two cover every value exactly once.
            /// </summary>
            internal bool clv(string x)
            {
                return x.StartsWith("@");
            }
            internal IEnumerable<string> clw(string x)
            {
                return x.Substring(1).Split(new char[]
                {
                    ','
                });
            }
            internal string clx(string x)
            {
                return x.Trim();
            }
            internal bool cly(string x)
            {
                return !x.StartsWith("@");
            }
            internal IEnumerable<string> clz(string x)
            {
                return x.Split(new char[]
                {
                    ','
                });
            }
            /// <summary>
            /// Normalises a name so it can be matched as a whole path segment: " Drivers " becomes
            /// "\drivers\". Lower-casing uses the invariant culture, so the result does not vary
            /// with the machine locale.
            /// </summary>
            internal string cma(string x)
            {
                return "\\" + x.Trim().ToLowerInvariant() + "\\";
            }
            /// <summary>
            /// Matches only the exact entry name cab_source, ignoring case.
            /// </summary>
            internal bool cmb(InfParser.InfEntry x)
            {
                return string.Compare(x.Name, "cab_source", true) == 0;
            }
            internal bool cmc(InfParser.InfSection x)
            {
                return string.Compare(x.Name, DriverClassLibrary.SOURCEDISKSFILES, true) == 0;
            }
            internal string cmd(InfParser.InfEntry x)
            {
                return x.Name;
            }
            /// <summary>
            /// cme, cmf and cmg have the shapes of the outer key, inner key and result selectors of
            /// a join on driver id. The int acts as its own key, and the result keeps only the
            /// driver. cmh, cmi and cmj do the same for components keyed by Id.
            /// </summary>
            internal int cme(int o)
            {
                return o;
            }
            internal int cmf(DriverInformation i)
            {
                return i.DriverId;
            }
            internal DriverInformation cmg(int o, DriverInformation i)
            {
                return i;
            }
            internal int cmh(int o)
            {
                return o;
            }
            internal int cmi(ComponentInformation i)
            {
                return i.Id;
            }
            internal ComponentInformation cmj(int o, ComponentInformation i)
            {
                return i;
            }
            /// <summary>
            /// A timer Elapsed handler that calls SetThreadExecutionState with ES_SYSTEM_REQUIRED
            /// only. Without ES_CONTINUOUS that resets the system idle timer once, so the timer
            /// must keep firing to keep the machine awake.
            /// </summary>
            internal void cmk(object s, ElapsedEventArgs e)
            {
                NativeWin32Calls.SetThreadExecutionState(EXECUTION_STATE.ES_SYSTEM_REQUIRED);
            }
            /// <summary>
            /// Its (accumulator, char) shape fits a fold over a set of characters. Each step
            /// replaces every occurrence of one character with "_", so folding over '/' and ':'
            /// turns "a/b:c" into "a_b_c".
            /// </summary>
            internal string cml(string current, char c)
            {
                return current.Replace(c.ToString(), "_");
            }
            /// <summary>
            /// Selects drivers whose nodeStatus equals DEVICE_DISBALE_ERROR_CODE.
            /// </summary>
            internal bool cmm(DriverInformation x)
            {
                return x.nodeStatus == DriverClassLibrary.DEVICE_DISBALE_ERROR_CODE;
            }
            /// <summary>
            /// Requires both the given class GUID and a non-zero nodeStatus. The GUID test is an
            /// exact, case-sensitive string compare, so the same GUID written in lower case would
            /// not match.
            /// </summary>
            internal bool cmn(DriverInformation x)
            {
                return x.ClassGUID == "{4D36E968-E325-11CE-BFC1-08002BE10318}" && x.nodeStatus != 0;
            }
            /// <summary>
            /// Like the other USB filters here, matches ClassGuid by exact ordinal string equality,
            /// braces and upper case included.
            /// </summary>
            internal bool cmo(USBDeviceInfo x)
            {
                return x.ClassGuid == "{725BE8F7-668E-4C7B-8F90-46BDB0936430}";
            }
            internal bool cmp(USBDeviceInfo x)
            {
                return x.ClassGuid == "{4D36E968-E325-11CE-BFC1-08002BE10318}";
            }
            internal bool cmq(USBDeviceInfo x)
            {
                return x.ClassGuid == "{4D36E968-E325-11CE-BFC1-08002BE10318}";
            }
            internal bool cmr(USBDeviceInfo x)
            {
                return x.ClassGuid == "{4D36E96B-E325-11CE-BFC1-08002BE10318}";
            }
            internal bool cms(USBDeviceInfo x)
            {
                return x.ClassGuid == "{4D36E96B-E325-11CE-BFC1-08002BE10318}";
            }
            internal bool cmt(USBDeviceInfo x)
            {
                return x.ClassGuid == "{784126BF-4190-11D8-9EF6-C35F3F7E5944}";
            }
            internal bool cmu(USBDeviceInfo x)
            {
                return x.ClassGuid == "{784126BF-4190-11D8-9EF6-C35F3F7E5944}";
            }
        }

        private sealed class jq
        {
            /// <summary>
            /// Set before cmw is used; cmw selects the drivers whose DriverId equals this value.
            /// </summary>
            public int deviceIndex;
            public Func<DriverInformation, bool> cmv;
            internal bool cmw(DriverInformation x)
            {
                return x.DriverId == this.deviceIndex;
            }
        }

        private sealed class jr
        {
            public string installId;
            /// <summary>
            /// Case-insensitive InstallId match against the captured installId; an InstallId that
            /// differs only in letter case still matches.
            /// </summary>
            internal bool cmx(DriverInformation d)
            {
                return string.Compare(d.InstallId, this.installId, true) == 0;
            }
        }

        private sealed class js
        {
            public DriverInformation ignoredDriver;
            /// <summary>
            /// Unlike jr, this compares InstallId with ==, which is ordinal and case-sensitive.
            /// ignoredDriver must be non-null when the predicate runs.
            /// </summary>
            internal bool cmy(DriverInformation x)
            {
                return x.InstallId == this.ignoredDriver.InstallId;
            }
        }

        private sealed class jt
        {
            public h<string, string> excludedId;
            /// <summary>
            /// Keeps drivers whose InstallId equals excludedId.InstallId by ordinal comparison.
            /// </summary>
            internal bool cmz(DriverInformation x)
            {
                return x.InstallId == this.excludedId.InstallId;
            }
        }

        private sealed class ju
        {
            public j<string, DateTime, DateTime> updatedId;
            /// <summary>
            /// Keeps drivers whose InstallId equals updatedId.InstallId by ordinal comparison.
            /// </summary>
            internal bool cna(DriverInformation x)
            {
                return x.InstallId == this.updatedId.InstallId;
            }
        }

        private sealed class jv
        {
            public ComponentInformation ignoredDriver;
            /// <summary>
            /// Components are matched by their numeric Id rather than by install id.
            /// </summary>
            internal bool cnb(ComponentInformation x)
            {
                return x.Id == this.ignoredDriver.Id;
            }
        }

        private sealed class jw
        {
            public g<int, string> excludedId;
            internal bool cnc(ComponentInformation x)
            {
                return x.Id == this.excludedId.Id;
            }
        }

        private sealed class jx
        {
            /// <summary>
            /// The reference record that cnd compares every candidate against; it must be set
            /// before the predicate runs.
            /// </summary>
            public DriverInformation driver;
            internal bool cnd(DriverInformation x)
            {
                // Treats two records as the same driver when name and installed version match
                // ignoring case, and installed date and connection state are equal. For hardware
                // and compatible ids only the counts are compared, not their contents, so records
                // with different ids but equal counts still match.
                return string.Compare(x.DriverName, this.driver.DriverName, true) == 0 && string.Compare(x.InstalledVersion, this.driver.InstalledVersion, true) == 0 && x.InstalledDate == this.driver.InstalledDate && x.IsConnected == this.driver.IsConnected && x.HardwareIds.Count == this.driver.HardwareIds.Count && x.CompatibleIds.Count == this.driver.CompatibleIds.Count;
            }
        }

        private sealed class jy
        {
            public DriversResponse driverUpdate;
            internal bool cne(DriverInformation d)
            {
                // Links a server response to the local driver with the same id; DrvId is compared
                // to DriverId.
                return d.DriverId == this.driverUpdate.DrvId;
            }
        }

        private sealed class jz
        {
            /// <summary>
            /// Target list that cnf appends to; the caller owns it and must create it first.
            /// </summary>
            public List<ComponentInformation> tempComponent;
            /// <summary>
            /// Copies a response into a new ComponentInformation. IsOutdated is true unless
            /// Severity equals the name of ComponentStatus.Updated under an ordinal, case-sensitive
            /// compare, so "updated" in lower case counts as outdated. IsIgnored and
            /// IsOutdateItemComponentChecked always start false.
            /// </summary>
            internal void cnf(ComponentResponse x)
            {
                this.tempComponent.Add(new ComponentInformation
                {
                    AvailableVersion = x.AvailableVersion,
                    Date = x.Date,
                    DisplayName = x.DisplayName,
                    Guid = x.Guid,
                    Icon = x.Icon,
                    Id = x.Id,
                    InstallCommandLine = x.InstallCommandLine,
                    InstallDate = x.InstallDate,
                    InstallPublisher = x.InstallPublisher,
                    InstallVersion = x.InstallVersion,
                    IsActive = x.IsActive,
                    IsIgnored = false,
                    IsOutdated = (x.Severity != ComponentStatus.Updated.ToString()),
                    IsOutdateItemComponentChecked = false,
                    Publisher = x.Publisher,
                    Severity = x.Severity,
                    Size = x.Size,
                    url = x.url,
                    Hash = x.Hash
                });
            }
        }

        private sealed partial class ka
        {
            /// <summary>
            /// Root under which each driver's extraction folder is created.
            /// </summary>
            public string strInstallPath;
            public List<DriverClassLibrary.DriverUpdate> driverUpdates;
            public List<DriverClassLibrary.ComponentUpdate> componentUpdates;
            /// <summary>
            /// Owning library instance, used for RemoveSpecialChar; it must be set before cnh is
            /// called.
            /// </summary>
            public DriverClassLibrary cng;
            /// <summary>
            /// Builds an update that is not yet downloaded or installed. The folder name is
            /// RemoveSpecialChar of the name and id, with every "v." replaced by "_". InstallerName
            /// is the last URI path segment. The extraction path adds the URL's second-to-last
            /// segment: for a URL whose path ends in /a/pkg1/setup.exe, that is
            /// strInstallPath\folder\pkg1. The URL must be absolute for new Uri to succeed.
            /// </summary>
            internal DriverClassLibrary.DriverUpdate cnh(int o, DriverInformation i)
            {
                return new DriverClassLibrary.DriverUpdate
                {
                    DriverInfo = i,
                    InstallerPath = Path.Combine(GlobalObjects.GENERAL_SETTINGS.urlDriverDownloadFolder, this.cng.RemoveSpecialChar(i.DriverName, i.DriverId.ToString()).Replace("v.", "_")),
                    InstallerName = new Uri(i.Url).Segments.Last<string>(),
                    ExtractionPath = Path.Combine(Path.Combine(this.strInstallPath, this.cng.RemoveSpecialChar(i.DriverName, i.DriverId.ToString()).Replace("v.", "_")), i.Url.Remove(i.Url.LastIndexOf('/')).Substring(i.Url.Remove(i.Url.LastIndexOf('/')).LastIndexOf('/') + 1)),
                    IsPackageDownloaded = false,
                    IsPackageInstalled = false
                };
            }
        }
    }
}
