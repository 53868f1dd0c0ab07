using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace BelbeRio.Base
{
    /// <summary>
    /// The program's string table (id=text lines of the embedded resource StringTable.txt)
    /// </summary>
    public static class StringTable
    {
        private const string RESOURCE_NAME = "StringTable.txt";
        private static Dictionary<string, string> m_dicStrings;
        private static readonly object m_oLock = new object();

        /// <summary>
        /// Text of a numeric id; empty when the table has no such id
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Get(int nId)
        {
            return GetString(nId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Text of an id; empty when the table has no such id
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string sId)
        {
            if (Strings.TryGetValue(sId, out string sText))
            {
                return sText;
            }
            Trace.WriteLine("**** String id not found ****" + sId);
            return string.Empty;
        }

        private static Dictionary<string, string> Strings
        {
            get
            {
                lock (m_oLock)
                {
                    if (m_dicStrings == null)
                    {
                        m_dicStrings = Load();
                    }
                    return m_dicStrings;
                }
            }
        }

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> dicStrings = new Dictionary<string, string>();
            using (Stream oStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(RESOURCE_NAME))
            using (StreamReader oReader = new StreamReader(oStream))
            {
                string sLine;
                while ((sLine = oReader.ReadLine()) != null)
                {
                    int nPos = sLine.IndexOf('=');
                    while (nPos > 0 && sLine[nPos - 1] == '\\')
                    {
                        nPos = sLine.IndexOf('=', nPos + 1);
                    }
                    if (sLine.Length == 0 || sLine[0] == '#' || nPos <= 0)
                    {
                        continue;
                    }
                    dicStrings[sLine.Substring(0, nPos).Trim().Replace("\\=", "=")] = sLine.Substring(nPos + 1);
                }
            }
            return dicStrings;
        }
    }

    /// <summary>
    /// Protected strings (SQL, log texts) from the string table
    /// </summary>
    public static class ProtectedStrings
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Get(int nId)
        {
            return StringTable.Get(nId);
        }
    }

    /// <summary>
    /// UI strings from the string table
    /// </summary>
    public static class StringDecryptor
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Get(int nId)
        {
            return StringTable.Get(nId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string sId)
        {
            return StringTable.GetString(sId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string sId, string sData)
        {
            return StringTable.GetString(sId + "|" + sData);
        }
    }

    /// <summary>
    /// Literal strings from the string table
    /// </summary>
    public static class Literals
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(int nId)
        {
            return StringTable.Get(nId);
        }
    }

    /// <summary>
    /// The UI resource manager, answering named ids from the string table
    /// </summary>
    public static class ResMgrFileNames
    {
        public static readonly ResourceManager UIResMgr = new cStringTableResMgr();

        private class cStringTableResMgr : ResourceManager
        {
            public override string GetString(string name)
            {
                return StringTable.GetString(name);
            }

            public override string GetString(string name, CultureInfo culture)
            {
                return StringTable.GetString(name);
            }
        }
    }
}

namespace PRyNfW6mjuaTGj2S0j
{
    /// <summary>
    /// The obfuscator's string call, answered from the string table
    /// </summary>
    public static class x2e4SAFyXo7xT4t2H1
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string x18ZyIKtY(int nId)
        {
            return BelbeRio.Base.StringTable.Get(nId);
        }
    }
}
