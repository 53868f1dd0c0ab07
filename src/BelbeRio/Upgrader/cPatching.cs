/*
 * Serializable XML type PATCH that wraps a list of cRegPatch entries, written under a wrapper
 * element that keeps the property name LSRegPatch.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelbeRio.Upgrader
{
    [Serializable]
    [XmlType("PATCH")]
    public class cPatching
    {
        /// <summary>
        ///     Registry patch information list
        /// </summary>
        public List<cRegPatch> LSRegPatch { get; set; }
    }
}
