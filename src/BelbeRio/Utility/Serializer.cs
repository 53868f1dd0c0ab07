/*
 * Saves objects to files and loads them back in three formats: plain BinaryFormatter binary,
 * BinaryFormatter binary sent through a DES CryptoStream, and XML through XmlSerializer. Failures
 * inside the worker methods are logged through GlobalObjects.AppLogger and reported as a false
 * return, not as an exception, so callers must check the result. The encrypted writers and readers
 * build the DES key and IV from the same GlobalObjects.ENCRYPTION_KEY, which is what lets
 * DeserializeDataEnc read what SerializeDataEnc wrote. The Dictionary XML overloads wrap or unwrap
 * a SerializableDictionary and hand off to the SerializableDictionary overloads. The collection
 * XML methods read a T[] root, and the append path of SerializeObjToXML2 writes one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
    /// <summary>
    /// Holds no state; each method opens and closes its own streams, so one instance can serve any
    /// number of calls.
    /// </summary>
    public class Serializer
    {
        #region Binary Methods
        /// <summary>
        /// Serialize a binary formatted file from an object
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SerializeBinData<T>(List<T> oList, string sFileName = "")
        {
            // The result stays false unless Serialize returns normally; an empty sFileName writes
            // to the path from GlobalObjects.GetAppPathSettingsPath().
            bool bRetVal = false;
            try
            {
                // FileMode.Create truncates an existing file before writing, so a failed Serialize
                // can leave an empty or partly written file at the target.
                using (Stream oStream = File.Open((string.IsNullOrEmpty(sFileName) ? BelbeRio.Base.GlobalObjects.GetAppPathSettingsPath() : sFileName), FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    BinaryFormatter oBinForm = new BinaryFormatter();
                    oBinForm.Serialize(oStream, oList);
                    bRetVal = true;
                }
            }
            catch (Exception exc)
            {
                // Any failure to open or serialize lands here, for example an element type
                // BinaryFormatter rejects because it is not marked serializable; the caller only
                // sees false.
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(144600), exc);
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Serialize a list to an encrypted binary file
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SerializeDataEnc<T>(ref List<T> oList, string sFileName = "")
        {
            // The list is passed by ref but is never reassigned here; an empty sFileName falls
            // back to the settings path as in SerializeBinData.
            bool bRetVal = false;
            try
            {
                using (DESCryptoServiceProvider oCryptoProvider = new DESCryptoServiceProvider())
                {
                    // DES needs an 8-byte key and IV; both are taken from the ASCII bytes of the
                    // same constant, and a length DES rejects makes the setter throw into the
                    // catch below.
                    oCryptoProvider.Key = Encoding.ASCII.GetBytes(BelbeRio.Base.GlobalObjects.ENCRYPTION_KEY);
                    oCryptoProvider.IV = Encoding.ASCII.GetBytes(BelbeRio.Base.GlobalObjects.ENCRYPTION_KEY);
                    using (Stream oFileStream = File.Open((string.IsNullOrEmpty(sFileName) ? BelbeRio.Base.GlobalObjects.GetAppPathSettingsPath() : sFileName), FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        // The CryptoStream wraps the file stream and is disposed first, which
                        // writes the final padded DES block before the file closes; only a reader
                        // with the same key and IV gets the object back.
                        using (CryptoStream csCryptoStrm = new CryptoStream(oFileStream, oCryptoProvider.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            BinaryFormatter oBinForm = new BinaryFormatter();
                            oBinForm.Serialize(csCryptoStrm, oList);
                            // bRetVal is set before the CryptoStream flushes its last block; if
                            // that flush throws, the catch still resets it to false.
                            bRetVal = true;
                        }
                    }
                    // Clear wipes the provider's key data once the streams are closed.
                    oCryptoProvider.Clear();
                }
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(144694), exc);
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Serialize a collection to an encrypted binary file
        /// </summary>
        /// <param name="oHashSet"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SerializeDataEnc<T>(ref ICollection<T> oHashSet, string sFileName = "")
        {
            // Same pipeline as the List overload. A variable typed ICollection<T>, such as a
            // HashSet<T>, selects this overload, and BinaryFormatter records the concrete runtime
            // type, which DeserializeDataEnc then restores.
            bool bRetVal = false;
            try
            {
                using (DESCryptoServiceProvider oCryptoProvider = new DESCryptoServiceProvider())
                {
                    oCryptoProvider.Key = Encoding.ASCII.GetBytes(BelbeRio.Base.GlobalObjects.ENCRYPTION_KEY);
                    oCryptoProvider.IV = Encoding.ASCII.GetBytes(BelbeRio.Base.GlobalObjects.ENCRYPTION_KEY);
                    using (Stream oFileStream = File.Open((string.IsNullOrEmpty(sFileName) ? BelbeRio.Base.GlobalObjects.GetAppPathSettingsPath() : sFileName), FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        using (CryptoStream csCryptoStrm = new CryptoStream(oFileStream, oCryptoProvider.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            BinaryFormatter oBinForm = new BinaryFormatter();
                            oBinForm.Serialize(csCryptoStrm, oHashSet);
                            bRetVal = true;
                        }
                    }
                    oCryptoProvider.Clear();
                }
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(144794), exc);
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Serialize an object to an encrypted binary file
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SerializeDataEnc<T>(ref T oInput, string sFilePath = "")
        {
            bool bRetVal = false;
            try
            {
                // Unlike the other writers there is no fallback to the settings path: an empty
                // path returns false without logging anything.
                if (string.IsNullOrEmpty(sFilePath))
                    return false;

                using (DESCryptoServiceProvider oCryptoProvider = new DESCryptoServiceProvider())
                {
                    oCryptoProvider.Key = Encoding.ASCII.GetBytes(BelbeRio.Base.GlobalObjects.ENCRYPTION_KEY);
                    oCryptoProvider.IV = Encoding.ASCII.GetBytes(BelbeRio.Base.GlobalObjects.ENCRYPTION_KEY);
                    using (Stream oFileStream = File.Open(sFilePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        using (CryptoStream csCryptoStrm = new CryptoStream(oFileStream, oCryptoProvider.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            BinaryFormatter oBinForm = new BinaryFormatter();
                            oBinForm.Serialize(csCryptoStrm, oInput);
                            bRetVal = true;
                        }
                    }
                    oCryptoProvider.Clear();
                }
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(144908), exc);
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Serialize a dictionary object
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SerializeData<TKey, TValue>(ref Dictionary<TKey, TValue> oDictionary, string sFileName = "")
        {
            // Plain unencrypted binary, like SerializeBinData; DeserializeData reads the file
            // back. The dictionary is passed by ref but not reassigned.
            bool bRetVal = false;
            try
            {
                using (Stream oStream = File.Open((string.IsNullOrEmpty(sFileName) ? BelbeRio.Base.GlobalObjects.GetAppPathSettingsPath() : sFileName), FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    BinaryFormatter oBinForm = new BinaryFormatter();
                    oBinForm.Serialize(oStream, oDictionary);
                    bRetVal = true;
                }
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(144996), exc);
                bRetVal = false;
            }
            return bRetVal;
        }
        #endregion

        #region Deserialize binary data methods
        /// <summary>
        /// Deserialize a encrypted and binary encoded file to an ICollection Object
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeserializeDataEnc<T>(ref ICollection<T> oICollection, string sFileName)
        {
            // sFileName has no default and no existence check: a missing file makes File.Open
            // throw, which is logged, and the method returns false with oICollection unchanged.
            bool bRetVal = false;
            try
            {
            using (DESCryptoServiceProvider oCryptoProvider = new DESCryptoServiceProvider())
            {
                // Key and IV must match those used by SerializeDataEnc; with any other bytes
                // decryption throws or produces data BinaryFormatter cannot read, and the method
                // returns false.
                oCryptoProvider.Key = Encoding.ASCII.GetBytes(BelbeRio.Base.GlobalObjects.ENCRYPTION_KEY);
                oCryptoProvider.IV = Encoding.ASCII.GetBytes(BelbeRio.Base.GlobalObjects.ENCRYPTION_KEY);
                using (Stream oFileStream = File.Open(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    lock (oFileStream)
                    {
                        using (CryptoStream csCryptoStrm = new CryptoStream(oFileStream, oCryptoProvider.CreateDecryptor(), CryptoStreamMode.Read))
                        {
                            BinaryFormatter oBinForm = new BinaryFormatter();
                            // The cast throws InvalidCastException when the file holds something
                            // other than an ICollection<T>, for example a file written with a
                            // different element type.
                            ICollection<T> oTmp = (ICollection<T>)oBinForm.Deserialize(csCryptoStrm);
                            // Only an exact List<T>, not a subclass, is copied into a new List<T>
                            // and the deserialized list cleared; any other type, such as a
                            // HashSet<T> written by the ICollection overload, is handed back as it
                            // is.
                            if (oTmp.GetType().Equals(typeof(List<T>)))
                            {
                                oICollection = new List<T>(oTmp);
                                oTmp.Clear();
                                oTmp = null;
                            }
                            else
                            {
                                oICollection = oTmp;
                            }
                        }
                    }
                    oFileStream.Dispose();
                }
                // Success is recorded only after all streams have closed, so a failure while
                // reading the final block still yields false.
                bRetVal = true;
                oCryptoProvider.Clear();
            }
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(145126), exc);
                bRetVal = false;
            }
            // A full collection is forced after every call that reaches this point, whether the
            // load succeeded or failed.
            GC.Collect();
            return bRetVal;
        }

        /// <summary>
        /// Deserialize a encrypted base object
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeserializeDataEnc<T>(ref T oInput, string sFilePath = "")
        {
            // Returns false with oInput unchanged on any open, decrypt or cast failure; the stored
            // object must be a T or derived from it for the cast to pass.
            bool bRetVal = false;
            try
            {
                // This early return leaves before the GC.Collect at the end, which only runs once
                // the try block or the catch has completed.
                if (string.IsNullOrEmpty(sFilePath))
                    return false; // A file is required to deserialize!

                using (DESCryptoServiceProvider oCryptoProvider = new DESCryptoServiceProvider())
                {
                    oCryptoProvider.Key = Encoding.ASCII.GetBytes(BelbeRio.Base.GlobalObjects.ENCRYPTION_KEY);
                    oCryptoProvider.IV = Encoding.ASCII.GetBytes(BelbeRio.Base.GlobalObjects.ENCRYPTION_KEY);
                    using (Stream oFileStream = File.Open(sFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        lock (oFileStream)
                        {
                            using (CryptoStream csCryptoStrm = new CryptoStream(oFileStream, oCryptoProvider.CreateDecryptor(), CryptoStreamMode.Read))
                            {
                                BinaryFormatter oBinForm = new BinaryFormatter();
                                oInput = (T)oBinForm.Deserialize(csCryptoStrm);
                            }
                        }
                        oFileStream.Dispose();
                    }
                    bRetVal = true;
                    oCryptoProvider.Clear();
                }
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(145244), exc);
                bRetVal = false;
            }
            GC.Collect();
            return bRetVal;
        }

        /// <summary>
        /// Deserialize a binary encoded file to an base object kind
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeserializeBinData<T>(ref T oObject, string sFileName)
        {
            // Reads files written by SerializeBinData or SerializeData; a missing file returns
            // false without logging and leaves oObject unchanged.
            bool bRetVal = false;
            try
            {
                if (File.Exists(sFileName))
                {
                    using (Stream oStream = File.Open(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        BinaryFormatter oBinForm = new BinaryFormatter();
                        // The cast needs the stored object to be a T: reading a file that holds a
                        // List<int> with T set to List<string> throws, is logged and returns
                        // false.
                        oObject = (T)oBinForm.Deserialize(oStream);
                    }
                    bRetVal = true;
                }
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(145336), exc);
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// Deserialize a binary encoded file to a dictionary
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeserializeData<TKey, TValue>(ref Dictionary<TKey, TValue> oDictionary, string sFileName)
        {
            // Same flow as DeserializeBinData, but the file must hold a Dictionary<TKey, TValue>,
            // or a subclass of it, for the cast to pass.
            bool bRetVal = false;
            try
            {
                if (File.Exists(sFileName))
                {
                    using (Stream oStream = File.Open(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        BinaryFormatter oBinForm = new BinaryFormatter();
                        oDictionary = (Dictionary<TKey, TValue>)oBinForm.Deserialize(oStream);
                    }
                    bRetVal = true;
                }
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(145446), exc);
                bRetVal = false;
            }
            return bRetVal;
        }
        #endregion

        #region Xml Serializer methods
        /// <summary>
        /// Serialize a dictionary object to an file, using xml format
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SerializeToXML<TKey, TValue>(Dictionary<TKey, TValue> oSerialzeObject, string sFileName)
        {
            // XmlSerializer cannot handle types that implement IDictionary, so the dictionary is
            // wrapped first. This call sits outside any try, so anything the constructor throws
            // reaches the caller instead of becoming false.
            SerializableDictionary<TKey, TValue> oSerDictObject = new SerializableDictionary<TKey, TValue>(oSerialzeObject);
            return SerializeToXML<TKey, TValue>(oSerDictObject, sFileName);
        }

        /// <summary>
        /// Serialize a dictionary object to an file, using xml format
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SerializeToXML<TKey, TValue>(SerializableDictionary<TKey, TValue> oSerialzeObject, string sFileName)
        {
            bool bRetVal = false;
            try
            {
                string strFilePath = sFileName;
                // The serializer is built from the declared SerializableDictionary type;
                // StreamWriter(path) creates or overwrites the file as UTF-8.
                XmlSerializer oSerForm = new XmlSerializer(typeof(SerializableDictionary<TKey, TValue>));
                using (TextWriter txtWriter = new StreamWriter(strFilePath))
                {
                    oSerForm.Serialize(txtWriter, oSerialzeObject);
                    txtWriter.Close();
                    txtWriter.Dispose();
                }
                bRetVal = true;
            }
            catch (Exception exc)
            {
                // bRetVal keeps its initial false here, so a failed write returns false, possibly
                // after the file has already been truncated.
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(145558), exc);
            }
            return bRetVal;
        }

        /// <summary>
        /// Deserialize an dictionary object, using the xml format
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeserializeFromXML<TKey, TValue>(ref Dictionary<TKey, TValue> oSerialzeObject, string sFileName)
        {
            SerializableDictionary<TKey, TValue> oDictObject = null;
            // Reads through the SerializableDictionary overload and, on success, copies its
            // entries into a plain Dictionary; on failure the caller's oSerialzeObject is left
            // untouched.
            bool bRetVal = DeserializeFromXML<TKey, TValue>(ref oDictObject, sFileName);
            if (bRetVal)
            {
                oSerialzeObject = new Dictionary<TKey, TValue>(oDictObject);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deserialize an dictionary object, using the xml format
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeserializeFromXML<TKey, TValue>(ref SerializableDictionary<TKey, TValue> oDictObject, string sFileName)
        {
            bool bRetVal = false;
            try
            {
                string sFilePath = sFileName;
                // With CheckCharacters off the reader accepts character references to characters
                // XML 1.0 disallows, such as control characters, instead of throwing; this matches
                // the compact writer settings used below.
                XmlReaderSettings oReadSettings = new XmlReaderSettings()
                {
                    CheckCharacters = false
                };
                // A missing file makes StreamReader throw FileNotFoundException, which is caught
                // and logged, and the method returns false.
                using (TextReader txtReader = new StreamReader(sFilePath))
                {
                    using (XmlReader oReader = XmlReader.Create(txtReader, oReadSettings))
                    {
                        XmlSerializer oSerForm = new XmlSerializer(typeof(SerializableDictionary<TKey, TValue>));
                        oDictObject = (SerializableDictionary<TKey, TValue>)oSerForm.Deserialize(oReader);
                    }
                }
                bRetVal = true;
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(145668), exc);
            }
            return bRetVal;
        }

        /// <summary>
        /// Deserialize string to an generic object
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static T DeSerializeObject<T>(string xml)
        {
            // Parses from an in-memory string with the same relaxed character checking, using the
            // static type T; unlike the public methods, exceptions are not caught here.
            XmlReaderSettings oReadSettings = new XmlReaderSettings()
            {
                CheckCharacters = false
            };
            using (StringReader input = new StringReader(xml))
            {
                using (XmlReader oReader = XmlReader.Create(input, oReadSettings))
                {
                    XmlSerializer oSerForm = new XmlSerializer(typeof(T));
                    return (T)oSerForm.Deserialize(oReader);
                }
            }
        }

        /// <summary>
        /// Serialize a object to an file, using xml format
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SerializeObjToXML2<T>(IEnumerable<T> oSerialzeObject, string sFileName, bool Append = false)
        {
            bool bRetVal = false;
            try
            {
                string sFilePath = sFileName;
                XmlSerializer oSerForm;

                // With Append, the existing items are read back and placed after the new ones: a
                // file holding [a, b] plus new items [c] is rewritten as [c, a, b]. If the old
                // file is missing or unreadable, DeserializeObjectFromXMLColl returns an empty
                // array and only the new items are written.
                if (Append)
                {
                    IEnumerable<T> oOldList = DeserializeObjectFromXMLColl<T>(sFileName);
                    // ToArray makes the runtime type T[], the same type
                    // DeserializeObjectFromXMLColl reads, so an appended file can be loaded again.
                    oSerialzeObject = oSerialzeObject.Concat(oOldList).ToArray();
                    oOldList = null;
                }

                // The serializer follows the sequence's runtime type; without Append that is
                // whatever the caller passed, and a type XmlSerializer cannot handle makes this
                // throw, which is logged as false.
                oSerForm = new XmlSerializer(oSerialzeObject.GetType());
                using (StreamWriter txtWriter = new StreamWriter(sFilePath))
                {
                    // Writes everything on one line with character checks off, so the relaxed
                    // reader settings in DeserializeObjectFromXMLColl can load it.
                    var settings = new XmlWriterSettings
                    {
                        Indent = false,
                        NewLineOnAttributes = false,
                        CheckCharacters = false
                    };
                    using (XmlWriter writer = XmlWriter.Create(txtWriter, settings))
                    {
                        oSerForm.Serialize(writer, oSerialzeObject);
                    }
                }
                bRetVal = true;
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(145786), exc);
            }
            return bRetVal;
        }

        /// <summary>
        /// Serialize a object to an file, using xml format
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SerializeObjToXML<T>(T oSerialzeObject, string sFileName, bool bCompress = true)
        {
            // bCompress true, the default, writes compact XML with character checking off; false
            // indents, puts attributes on new lines and turns checking on, so invalid characters
            // then make the write fail and return false.
            bool bRetVal = false;
            try
            {
                string sFilePath = sFileName;
                // GetType gives the runtime type, so a derived object is written under its own
                // type's root element and must be read back with that type; a null object throws
                // here and is logged.
                XmlSerializer oSerForm = new XmlSerializer(oSerialzeObject.GetType());
                using (StreamWriter txtWriter = new StreamWriter(sFilePath))
                {
                    var settings = new XmlWriterSettings
                    {
                        Indent = !bCompress,
                        NewLineOnAttributes = !bCompress,
                        CheckCharacters = !bCompress
                    };
                    using (XmlWriter writer = XmlWriter.Create(txtWriter, settings))
                    {
                        oSerForm.Serialize(writer, oSerialzeObject);
                    }
                }
                bRetVal = true;
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(145786), exc);
            }
            return bRetVal;
        }

        /// <summary>
        /// Deserialize a collection of objects, using the xml format
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<T> DeserializeObjectFromXMLColl<T>(string sFileName)
        {
            // The empty T[] is both the fallback result and, through GetType below, the type the
            // serializer reads, so the file must contain a serialized T[].
            IEnumerable<T> oDictObject = Enumerable.Empty<T>().ToArray();
            try
            {
                // A missing file is not treated as an error: the empty array is returned without
                // logging.
                if (!File.Exists(sFileName))
                {
                    return oDictObject;
                }

                string sFilePath = sFileName;
                XmlReaderSettings oReadSettings = new XmlReaderSettings()
                {
                    CheckCharacters = false
                };
                using (TextReader txtReader = new StreamReader(sFilePath))
                {
                    using (XmlReader oReader = XmlReader.Create(txtReader, oReadSettings))
                    {
                        XmlSerializer oSerForm = new XmlSerializer(oDictObject.GetType());
                        oDictObject = (IEnumerable<T>)oSerForm.Deserialize(oReader);
                    }
                }
            }
            catch (Exception exc)
            {
                // On any read or parse failure the empty array is returned, because the assignment
                // above only happens after Deserialize succeeds; the log message includes
                // sFileName.
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(String.Format(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(145876), sFileName), exc);
            }
            return oDictObject;
        }

        /// <summary>
        /// Deserialize an object, using the xml format
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeserializeObjectFromXML<T>(ref T oDictObject, string sFileName)
        {
            // Counterpart of SerializeObjToXML but typed by the static T: a missing file returns
            // false without logging, a parse failure logs and returns false, and in both cases
            // oDictObject keeps its previous value.
            bool bRetVal = false;
            try
            {
                if (!File.Exists(sFileName))
                {
                    return bRetVal;
                }

                string sFilePath = sFileName;
                XmlReaderSettings oReadSettings = new XmlReaderSettings()
                {
                    CheckCharacters = false
                };
                using (TextReader txtReader = new StreamReader(sFilePath))
                {
                    using (XmlReader oReader = XmlReader.Create(txtReader, oReadSettings))
                    {
                        XmlSerializer oSerForm = new XmlSerializer(typeof(T));
                        oDictObject = (T)oSerForm.Deserialize(oReader);
                    }
                }
                bRetVal = true;
            }
            catch (Exception exc)
            {
                BelbeRio.Base.GlobalObjects.AppLogger.LogException(String.Format(PRyNfW6mjuaTGj2S0j.x2e4SAFyXo7xT4t2H1.x18ZyIKtY(145876), sFileName), exc);
            }
            return bRetVal;
        }
        #endregion
    }
}
