/*
 * Reads INF files line by line and builds an InfFile tree, or separately extracts the date and
 * version from a DriverVer line. ParseInfFile first groups cleaned lines under their headers as
 * raw text. It then parses the strings section, and only after that the other sections, because
 * %token% expansion looks up the strings entries already built. The XML helpers serialize or
 * deserialize any type with XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

namespace BelbeRio.DriverLib.InfParser
{
    public class InfFileParser
    {
        private static char[] keyValueSplitter = { '=' };

        private static char[] valuesSplitter = { ',' };

        private static string STRINGS = "strings";

        private static string DRIVERVER = "driverver";

        private static string VERSION = "[version]";

        /// <summary>
        /// Returns DateTime.MinValue for a missing path, and the same default value when no
        /// DriverVer value is found. strVersion changes only if the value has a second
        /// comma-separated part.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime GetInfDateVer(string infFilePath, ref string strVersion)
        {
            if (string.IsNullOrEmpty(infFilePath) || !File.Exists(infFilePath)) return DateTime.MinValue;
            DateTime date = new DateTime();
            using (FileStream fs = File.Open(infFilePath, FileMode.Open, FileAccess.Read))
            using (BufferedStream bs = new BufferedStream(fs))
            using (StreamReader sr = new StreamReader(bs))
            {
                try
                {
                    // Search for "[version]"
                    string s;
                    do
                    {
                        s = sr.ReadLine();
                    }
                    while (s != null && !s.TrimStart().ToLowerInvariant().StartsWith(VERSION));

                    if (s != null)
                    {
                        while ((s = sr.ReadLine()) != null)
                        {
                            s = s.TrimStart();
                            // The next section header ends the search, so a DriverVer line in
                            // another section is never read.
                            if (s.StartsWith("[")) break;
                            if (s.ToLowerInvariant().StartsWith(DRIVERVER))
                            {
                                KeyValuePair<string, string> keyValue = KeyValue(s);
                                if (string.IsNullOrEmpty(keyValue.Value)) break;
                                var temp = keyValue.Value.Split(valuesSplitter);
                                // The month comes before the day. A date that cannot be parsed
                                // throws FormatException, which the catch rethrows.
                                date = Convert.ToDateTime(temp[0], new System.Globalization.DateTimeFormatInfo { ShortDatePattern = "MM/dd/yyyy" });
                                // The version part is not trimmed, so a space after the comma
                                // stays at its start.
                                if (temp.Length > 1) strVersion = temp[1];
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return date;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static InfFile ParseInfFile(string infFilePath)
		{
			if (string.IsNullOrEmpty(infFilePath) || !File.Exists(infFilePath)) throw new ArgumentException();
			// For example, C:\drv\Net.INF gives net.inf. With no backslash, LastIndexOf returns
			// -1, so the whole path is used.
			InfFile infFile = new InfFile { Path = infFilePath, Name = infFilePath.Substring(infFilePath.LastIndexOf(@"\") + 1).ToLowerInvariant() };
			using (FileStream fs = File.Open(infFilePath, FileMode.Open, FileAccess.Read))
			using (BufferedStream bs = new BufferedStream(fs))
			using (StreamReader sr = new StreamReader(bs))
			{
				try
				{
					string s = null;
					// Start by loading the sections
					InfSection infSection = null;
					// Lines before the first header have no section to belong to and are dropped.
					while ((s = sr.ReadLine()) != null)
					{
						s = Validate(s);
						if (s == null) continue;
						if (IsSection(s))
						{
							// Matching ignores case, so a repeated header reuses its section, and
							// the new lines are appended to the same Raw text.
							infSection = infFile.InfSections.FirstOrDefault(x => string.Compare(x.Name, s, true) == 0);
							if (infSection == null)
							{
								// The name is the whole header line, brackets included,
								// lowercased.
								infSection = new InfSection { Name = s.ToLowerInvariant() };
								infFile.InfSections.Add(infSection);
							}
						}
						else if (infSection != null)
						{
							infSection.Raw = string.IsNullOrEmpty(infSection.Raw) ? s : infSection.Raw + "\n" + s;
						}
					}
					// Strings must be parsed first because ParseInfSections reads those entries to
					// expand tokens.
					ParseStringsSection(infFile);
					ParseInfSections(infFile);
				}
				catch (Exception)
				{
					throw;
				}
			}
			return infFile;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static InfSection ParseStringsSection(InfFile infFile)
		{
			// Picks the first section whose name contains "strings", wherever that text appears in
			// the name.
			InfSection section = infFile.InfSections.FirstOrDefault(x => x.Name.Contains(STRINGS));
			if (section != null && !string.IsNullOrEmpty(section.Raw))
			{
				foreach (string s in section.Raw.Split('\n'))
				{
					KeyValuePair<string, string> keyValue = KeyValue(s);
					if (!string.IsNullOrEmpty(keyValue.Value))
					{
						// Each comma part is trimmed and its quotes are removed. A repeated key
						// merges into one entry, adding only values that are not already present
						// (ignoring case).
						List<string> values = Values(keyValue.Value).Select(x => x.Trim('"')).ToList();
						InfEntry entry = section.InfEntries.FirstOrDefault(x => string.Compare(x.Name, keyValue.Key, true) == 0);
						if (entry == null)
						{
							entry = new InfEntry { Name = keyValue.Key, Values = values };
							section.InfEntries.Add(entry);
						}
						else entry.Values.AddRange(values.Where(x => !entry.Values.Contains(x, StringComparer.InvariantCultureIgnoreCase)));
					}
				}
			}
			return section;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ParseInfSections(InfFile infFile)
		{
			// This is null when the file has no strings section. ExpandToken then leaves tokens as
			// written.
			InfSection stringsSection = infFile.InfSections.FirstOrDefault(x => x.Name.Contains(STRINGS));
			foreach (InfSection section in infFile.InfSections.Where(x => !x.Name.Contains(STRINGS)))
			{
				if (!string.IsNullOrEmpty(section.Raw))
				{
					foreach (string s in section.Raw.Split('\n'))
					{
						// All spaces are removed first, so "CopyFiles = a, b" gives key CopyFiles
						// and value a,b.
						KeyValuePair<string, string> keyValue = KeyValue(s.Replace(" ", ""));
						// The comma parts are expanded and joined with spaces into one value. For
						// example, %Desc%,x with Desc = Net Card gives "Net Card x".
						List<string> values = new List<string> { string.Join(" ", keyValue.Value.Split(valuesSplitter).Select(x => ExpandToken(stringsSection, x)).ToArray()) };
						InfEntry entry = section.InfEntries.FirstOrDefault(x => string.Compare(x.Name, keyValue.Key, true) == 0);
						if (entry == null)
						{
							entry = new InfEntry { Name = ExpandToken(stringsSection, keyValue.Key), Values = values };
							section.InfEntries.Add(entry);
						}
						else entry.Values.AddRange(values.Where(x => !entry.Values.Contains(x, StringComparer.InvariantCultureIgnoreCase)));
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static KeyValuePair<string, string> KeyValue(string s)
		{
			string[] keyValue = s.Split(keyValueSplitter);
			// Only the first two pieces are used, so a=b=c gives key a and value b. Without '=',
			// the key is empty and the line is the value.
			return keyValue.Length > 1 ? new KeyValuePair<string, string>(keyValue[0].Trim(), keyValue[1].Trim()) : new KeyValuePair<string, string>("", keyValue[0].Trim());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static List<string> Values(string s)
		{
			return s.Split(valuesSplitter).Select(x => x.Trim()).ToList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string Validate(string line)
		{
			if (string.IsNullOrEmpty(line)) return null;
			int index = line.IndexOf(';');
			// Everything from the first ';' onward is removed, wherever it appears in the line.
			line = index == -1 ? line.Trim() : line.Remove(index).Trim();
			if (line.Length > 0)
			{
				// Interior control characters are removed. A line that ends up empty returns null
				// and is skipped.
				line = new string(line.Where(x => !char.IsControl(x)).ToArray());
			}
			return line.Length > 0 ? line : null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool IsSection(string s)
		{
			// The line must start with '[', then one or more characters other than ']', then ']'.
			// Text after the closing bracket is allowed.
			return Regex.IsMatch(s, @"^\[[^\]]+]");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool IsToken(string s, out string token)
		{
			Match match = Regex.Match(s, "%(\\w+)%", RegexOptions.IgnoreCase);
			token = match.Success ? match.Groups[1].Value : null;
			return match.Success;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ExpandToken(InfSection stringsSection, string s)
		{
			string token;
			string w = null;
			if (IsToken(s, out token) && stringsSection != null)
			{
				InfEntry entry = stringsSection.InfEntries.FirstOrDefault(x => string.Compare(x.Name, token, true) == 0);
				if (entry != null)
				{
					// Only the entry's first value is used. ParseStringsSection always gives an
					// entry at least one value.
					w = entry.Values[0].Trim('"');
				}
			}
			// Every occurrence of the first token found is replaced, but any other tokens stay as
			// written.
			return (w == null ? s : s.Replace("%" + token + "%", w)).Trim('"');
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string XmlSerialize<T>(T obj)
		{
			try
			{
				var serializer = new XmlSerializer(typeof(T));
				StringBuilder sb = new StringBuilder();
				XmlWriterSettings settings = new XmlWriterSettings();
				// With no declaration and the empty namespace set below, the output is a bare
				// element with no xsi or xsd declarations.
				settings.OmitXmlDeclaration = true;
				using (XmlWriter writer = XmlWriter.Create(sb, settings))
				{
					serializer.Serialize(writer, obj, new XmlSerializerNamespaces(new XmlQualifiedName[] { XmlQualifiedName.Empty }));
				}
				return sb.ToString();
			}
			catch (Exception)
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T XmlUpdateDeSerialize<T>(string Path)
		{
			try
			{
				var serializer = new XmlSerializer(typeof(T));
				// The string itself is parsed as XML text; it is not opened as a file.
				return (T)serializer.Deserialize(new StringReader(Path));

			}
			catch
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T XmlDeSerialize<T>(string Path)
		{
			try
			{
				var serializer = new XmlSerializer(typeof(T));
				// Here the argument is a file path, and the reader closes the file when it
				// finishes.
				using (StreamReader reader = new StreamReader(Path))
				{
					return (T)serializer.Deserialize(reader);
				}

			}
			catch
			{
				throw;
			}
		}
	}
}
