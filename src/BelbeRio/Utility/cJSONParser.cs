using System.Collections;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelbeRio.Utility
{
    /// <summary>
    /// Decodes JSON text into Hashtable (objects), ArrayList (arrays) and plain values
    /// </summary>
    public static class cJSONParser
    {
        /// <summary>
        /// Returns the decoded value, or null when the text is not valid JSON
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object JsonDecode(string sJson)
        {
            try
            {
                return ToPlain(JToken.Parse(sJson));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ToPlain(JToken oToken)
        {
            switch (oToken.Type)
            {
                case JTokenType.Object:
                    Hashtable hTable = new Hashtable();
                    foreach (JProperty oProperty in ((JObject)oToken).Properties())
                    {
                        hTable[oProperty.Name] = ToPlain(oProperty.Value);
                    }
                    return hTable;
                case JTokenType.Array:
                    ArrayList lstArray = new ArrayList();
                    foreach (JToken oItem in (JArray)oToken)
                    {
                        lstArray.Add(ToPlain(oItem));
                    }
                    return lstArray;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)oToken).Value;
            }
        }
    }
}
