/*
 * Plain serializable record for one plan, with no logic of its own, holding identifiers, name,
 * key, month count, prices, a URL, a trial flag and three discount values.
 */
using System;
using System.Runtime.Serialization;

namespace BelbeRio.Utility
{
    /// <summary>
    /// With DataContract, the data contract serializer writes only members marked DataMember, so a
    /// new property needs that attribute.
    /// </summary>
    [DataContract]
    [Serializable]
    public class Plans
    {
        [DataMember]
        public int planid { get; set; }

        [DataMember]
        public String pdplanid { get; set; }

        [DataMember]
        public String planname { get; set; }

        [DataMember]
        public String planskey { get; set; }

        [DataMember]
        public int month { get; set; }

        /// <summary>
        /// Nullable, unlike tprice, so an unset value stays null instead of defaulting to 0.
        /// </summary>
        [DataMember]
        public decimal? mprice { get; set; }

        [DataMember]
        public decimal tprice { get; set; }

        [DataMember]
        public String url { get; set; }

        [DataMember]
        public Boolean? Istrial { get; set; }

        [DataMember]
        public decimal? Dis_25 { get; set; }

        [DataMember]
        public decimal? Dis_50 { get; set; }

        [DataMember]
        public decimal? Dis_75 { get; set; }
    }
}
