/*
 * Bundles two size values and a status, all kept as strings, into one serializable object.
 */
using System;
using System.ServiceProcess;
using Microsoft.Win32;


namespace BelbeRio.Utility
{
    [Serializable]
    public class cRegistryDetails
    {
        public string strMaxSize { get; set; }
        public string strCurrentSize { get; set; }
        public string status { get; set; }
    }
}
