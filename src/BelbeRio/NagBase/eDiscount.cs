/*
 * Discount levels for XML serialization. Each XmlEnum attribute makes XmlSerializer write and read
 * the member's position as text rather than its name or percent, so Discount_25 is stored as "3",
 * not "Discount_25" or 25.
 */
namespace BelbeRio.NagBase
{
    public enum eAppDiscount
    {
        [System.Xml.Serialization.XmlEnum("0")]
        None = 0,
        [System.Xml.Serialization.XmlEnum("1")]
        Discount_10 = 1,
        [System.Xml.Serialization.XmlEnum("2")]
        Discount_20 = 2,
        [System.Xml.Serialization.XmlEnum("3")]
        Discount_25 = 3,
        [System.Xml.Serialization.XmlEnum("4")]
        Discount_40 = 4,
        [System.Xml.Serialization.XmlEnum("5")]
        Discount_50 = 5,
        [System.Xml.Serialization.XmlEnum("6")]
        Discount_60 = 6,
        [System.Xml.Serialization.XmlEnum("7")]
        Discount_75 = 7,
        [System.Xml.Serialization.XmlEnum("8")]
        Discount_80 = 8,
        [System.Xml.Serialization.XmlEnum("9")]
        Discount_90 = 9
    }
}
