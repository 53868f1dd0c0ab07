using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelbeRio.Utility
{
    /// <summary>
    /// A dictionary that XmlSerializer can write and read, as &lt;item&gt;&lt;key/&gt;&lt;value/&gt;&lt;/item&gt; elements
    /// </summary>
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public SerializableDictionary()
        {
        }

        public SerializableDictionary(IDictionary<TKey, TValue> oDictionary) : base(oDictionary)
        {
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReadXml(XmlReader oReader)
        {
            XmlSerializer oKeySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer oValueSerializer = new XmlSerializer(typeof(TValue));
            bool bWasEmpty = oReader.IsEmptyElement;
            oReader.Read();
            if (bWasEmpty)
            {
                return;
            }
            oReader.MoveToContent();
            while (oReader.NodeType != XmlNodeType.EndElement)
            {
                oReader.ReadStartElement("item");
                oReader.ReadStartElement("key");
                TKey oKey = (TKey)oKeySerializer.Deserialize(oReader);
                oReader.ReadEndElement();
                oReader.ReadStartElement("value");
                TValue oValue = (TValue)oValueSerializer.Deserialize(oReader);
                oReader.ReadEndElement();
                this.Add(oKey, oValue);
                oReader.ReadEndElement();
                oReader.MoveToContent();
            }
            oReader.ReadEndElement();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteXml(XmlWriter oWriter)
        {
            XmlSerializer oKeySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer oValueSerializer = new XmlSerializer(typeof(TValue));
            foreach (TKey oKey in this.Keys)
            {
                oWriter.WriteStartElement("item");
                oWriter.WriteStartElement("key");
                oKeySerializer.Serialize(oWriter, oKey);
                oWriter.WriteEndElement();
                oWriter.WriteStartElement("value");
                oValueSerializer.Serialize(oWriter, this[oKey]);
                oWriter.WriteEndElement();
                oWriter.WriteEndElement();
            }
        }
    }
}
