/*
 * A serializable record describing one plan, made of twelve properties that each read and write a
 * private field with no checks or derived values. The class is marked both [Serializable] and
 * [DataContract]. A DataContractSerializer writes only the [DataMember] properties, by their
 * names. A formatter that honours [Serializable] copies the underscore-prefixed backing fields
 * instead.
 */
using System;
using System.Runtime.Serialization;
namespace BelbeRio.Settings
{
    [Serializable()]
    [DataContract()]
    public class Plans
    {
        int _planid;
        [DataMember()]
        public int planid
        {
            get { return _planid; }
            set { _planid = value; }
        }
        string _pdplanid;
        [DataMember()]
        public string pdplanid
        {
            get { return _pdplanid; }
            set { _pdplanid = value; }
        }
        string _planname;
        [DataMember()]
        public string planname
        {
            get { return _planname; }
            set { _planname = value; }
        }
        string _planskey;
        [DataMember()]
        public string planskey
        {
            get { return _planskey; }
            set { _planskey = value; }
        }
        int _month;
        [DataMember()]
        public int month
        {
            get { return _month; }
            set { _month = value; }
        }
        /// <summary>
        /// mprice is nullable, so an unset value reads as null, while tprice below is a plain
        /// decimal that starts at 0 and can never be null.
        /// </summary>
        decimal? _mprice;
        [DataMember()]
        public decimal? mprice
        {
            get { return _mprice; }
            set { _mprice = value; }
        }
        decimal _tprice;
        [DataMember()]
        public decimal tprice
        {
            get { return _tprice; }
            set { _tprice = value; }
        }
        string _url;
        [DataMember()]
        public string url
        {
            get { return _url; }
            set { _url = value; }
        }
        /// <summary>
        /// Being a bool?, Istrial has three states, and null must be handled apart from false by
        /// any code that tests it.
        /// </summary>
        bool? _Istrial;
        [DataMember()]
        public bool? Istrial
        {
            get { return _Istrial; }
            set { _Istrial = value; }
        }
        /// <summary>
        /// The three Dis_ values are nullable, so lifted arithmetic on an unset one yields null
        /// rather than a number, e.g. Dis_25 * 2 gives null when Dis_25 was never set.
        /// </summary>
        decimal? _Dis_25;
        [DataMember()]
        public decimal? Dis_25
        {
            get { return _Dis_25; }
            set { _Dis_25 = value; }
        }
        decimal? _Dis_50;
        [DataMember()]
        public decimal? Dis_50
        {
            get { return _Dis_50; }
            set { _Dis_50 = value; }
        }
        decimal? _Dis_75;
        [DataMember()]
        public decimal? Dis_75
        {
            get { return _Dis_75; }
            set { _Dis_75 = value; }
        }
    }
}
