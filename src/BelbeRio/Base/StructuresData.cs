/*
 * Holds a country's code and name as a plain pair of settable properties.
 */
using System.Data.SQLite;
using System.Web;
using Microsoft.Win32;
using System.Net.Security;
using System.Xml.Serialization;
using Microsoft.Win32.TaskScheduler;
using System.IO.Compression;
using BelbeRio.Utility;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;

namespace BelbeRio.Base
{
    public class CountrySettings
    {
        /// <summary>
        /// Serializers and bindings match this code property by its exact spelling.
        /// </summary>
        public string sCoutnryCode { get; set; }
        public string sCountryName { get; set; }
    }
}
