/*
 * Maps a di root whose ds list holds d elements into DriverUrlsViewModel, each d supplying a
 * numeric driver id through attribute i and a URL string through attribute u.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace BelbeRio.DriverLib
{
    [Serializable]
    [XmlRoot(ElementName = "di")]
    public class DriverUrlsViewModel
    {
        [XmlArray(ElementName = "ds")]
        public List<DriverUrl> DriverUrls { get; set; }
        
        public DriverUrlsViewModel()
        {
            DriverUrls = new List<DriverUrl>();
        }
    }

    [Serializable]
    [XmlType("d")]
    public class DriverUrl
    {
        [XmlAttribute("i")]
        public int DrvId { get; set; }

        [XmlAttribute("u")]
        public string Url { get; set; }
    }
}
