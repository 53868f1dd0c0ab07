/*
 * Nag popup kinds. XmlEnum makes XmlSerializer store each one as its number in text, for example
 * Discount as "3". eNagTypeOthers then splits the Others kind into drivers and components.
 */
namespace BelbeRio.NagBase
{
    public enum eNagType
    {
        [System.Xml.Serialization.XmlEnum("0")]
        None = 0,//None
        [System.Xml.Serialization.XmlEnum("1")]
        Startup = 1,//StartUp
        [System.Xml.Serialization.XmlEnum("2")]
        StartupDetail = 2,//StartUp Detail

        [System.Xml.Serialization.XmlEnum("3")]
        Discount = 3,//Discount

        [System.Xml.Serialization.XmlEnum("4")]
        Center	 = 4,//Center Dialog
        [System.Xml.Serialization.XmlEnum("5")]
        CenterDetail = 5,//Center Detail PopUp

        [System.Xml.Serialization.XmlEnum("6")]
        Massive = 6,//Massive

        [System.Xml.Serialization.XmlEnum("7")]
        Others = 7,//Device Drivers|Game Component
    }

    /// <summary>
    /// These members have no XmlEnum attribute, so XmlSerializer would write their names, such as
    /// Drivers, instead of digits.
    /// </summary>
    public enum eNagTypeOthers
    {
        None = 0,
        Drivers = 1,
        Componentes = 2
    }
}
