/*
 * Extension helpers for a WinForms app: marshalling actions onto a control's UI thread, string and
 * collection helpers, BinaryFormatter round trips, CRC64 and MD5 hashing of strings and files,
 * date text conversion in the shared culture, and seconds/minutes/hours to milliseconds. The
 * methods are independent and share no state beyond GlobalObjects, whose culture and logger the
 * date and hash helpers use. Most hashing and date helpers catch their exceptions, log them and
 * return a fallback (0, "" or DateTime.MinValue) instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Specialized;
using System.Web;
using Newtonsoft.Json;
using BelbeRio.Base;

namespace BelbeRio.Utility
{
	public static class ControlExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void UIThread(this Control control, Action action)
		{
			if (control.InvokeRequired)
			{
				control.Invoke(action);
				return;
			}
			action();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void UIThreadAsync(this Control control, Action action)
		{
			if (control.InvokeRequired)
			{
				control.BeginInvoke(action);
				return;
			}
			action();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			HashSet<TKey> seenKeys = new HashSet<TKey>();
			foreach (TSource element in source)
			{
				if (seenKeys.Add(keySelector(element)))
				{
					yield return element;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string ToLowerOrDefault(this string input)
		{
			return (input ?? string.Empty).ToLower();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int CountChar(this string input, char nCharToCompare)
		{
			return input.Count((char f) => f == nCharToCompare);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Base64Encode(this string plainText)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Base64Decode(this string base64EncodedData)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(base64EncodedData));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] ObjectToByteArray(this object obj)
		{
			if (obj == null)
			{
				return null;
			}
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			MemoryStream memoryStream = new MemoryStream();
			binaryFormatter.Serialize(memoryStream, obj);
			return memoryStream.ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static object ByteArrayToObject(this byte[] arrBytes)
		{
			MemoryStream memoryStream = new MemoryStream();
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			memoryStream.Write(arrBytes, 0, arrBytes.Length);
			memoryStream.Seek(0L, SeekOrigin.Begin);
			return binaryFormatter.Deserialize(memoryStream);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static long GetCrcInt64(this string input)
		{
			byte[] bytes = null;
			long crcVal = 0L;
			try
			{
				bytes = Encoding.Unicode.GetBytes(input);
				crcVal = (long)Crc64Hasing.Compute(0UL, bytes);
			}
			catch (Exception exp)
			{
				GlobalObjects.AppLogger.LogException("ControlExtensions.GetCrcInt64_E: ", exp);
			}
			return crcVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static long GetCrcInt64OfFile(this string sFilePath)
		{
			long lCrcValue = 0L;
			try
			{
				lCrcValue = (long)Crc64Hasing.Compute(0UL, File.ReadAllBytes(sFilePath));
			}
			catch (Exception exp)
			{
				GlobalObjects.AppLogger.LogException("ControlExtensions.GetCrcInt64_E: ", exp);
			}
			return lCrcValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ulong GetCrcUInt64(this string input)
		{
			byte[] bytes = null;
			ulong crcVal = 0UL;
			try
			{
				bytes = Encoding.Unicode.GetBytes(input);
				crcVal = Crc64Hasing.Compute(0UL, bytes);
			}
			catch (Exception exp)
			{
				GlobalObjects.AppLogger.LogException("ControlExtensions.GetCrcInt64_E: ", exp);
			}
			return crcVal;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static byte[] ConvertStringToByteArray(string data)
		{
			UnicodeEncoding unicodeEncoding = new UnicodeEncoding();
			return unicodeEncoding.GetBytes(data);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static FileStream GetFileStream(string pathName)
		{
			return new FileStream(pathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetMD5Hash(this string filename)
		{
			string result;
			try
			{
				using (MD5CryptoServiceProvider md5CryptoServiceProvider = new MD5CryptoServiceProvider())
				{
					byte[] array = md5CryptoServiceProvider.ComputeHash(File.ReadAllBytes(filename));
					StringBuilder stringBuilder = new StringBuilder();
					for (int i = 0; i < array.Length; i++)
					{
						stringBuilder.Append(array[i].ToString("x2"));
					}
					result = stringBuilder.ToString();
				}
			}
			catch (Exception exp)
			{
				GlobalObjects.AppLogger.LogException("ControlExtensions.GetMD5Hash_E: ", exp);
				result = "";
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetMD5Hash2(this string pathName)
		{
			string result = "";
			FileStream fileStream = null;
			MD5CryptoServiceProvider md5CryptoServiceProvider = new MD5CryptoServiceProvider();
			try
			{
				fileStream = ControlExtensions.GetFileStream(pathName);
				byte[] array = md5CryptoServiceProvider.ComputeHash(fileStream);
				fileStream.Close();
				result = BitConverter.ToString(array).Replace("-", "");
			}
			catch (Exception exp)
			{
				GlobalObjects.AppLogger.LogException("ControlExtensions.GetMD5Hash_E: ", exp);
				return "";
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Uri AddQuery(this Uri uri, string name, string value)
		{
			UriBuilder uriBuilder = new UriBuilder(uri);
			NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(uri.Query);
			nameValueCollection.Add(name, value);
			uriBuilder.Query = nameValueCollection.ToString();
			return uriBuilder.Uri;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<T> Clone<T>(this IEnumerable<T> collection) where T : ICloneable
		{
			return collection.Select((T item) => (T)item.Clone());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T DeepClone<T>(this T o)
		{
			T result;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				binaryFormatter.Serialize(memoryStream, o);
				memoryStream.Position = 0L;
				result = (T)((object)binaryFormatter.Deserialize(memoryStream));
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetNotifyIconText(this NotifyIcon ni, string text)
		{
			if (text.Length >= 128)
			{
				throw new ArgumentOutOfRangeException("Text limited to 127 characters");
			}
			Type typeFromHandle = typeof(NotifyIcon);
			BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.NonPublic;
			typeFromHandle.GetField("text", bindingAttr).SetValue(ni, text);
			if ((bool)typeFromHandle.GetField("added", bindingAttr).GetValue(ni))
			{
				typeFromHandle.GetMethod("UpdateIcon", bindingAttr).Invoke(ni, new object[]
				{
					true
				});
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static V GetValueOrDefault<K, V>(this Dictionary<K, V> dict, K key, V onMissing = default(V))
		{
			V v;
			V result;
			if (!dict.TryGetValue(key, out v))
			{
				result = onMissing;
			}
			else
			{
				result = v;
			}
			v = result;
			string text = v as string;
			if (text != null && string.IsNullOrEmpty(v as string))
			{
				v = onMissing;
			}
			return v;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetDateTimeToString(this DateTime oDateTime)
		{
			try
			{
				return oDateTime.ToString(GlobalObjects.oCultureInfo);
			}
			catch (Exception exp)
			{
				GlobalObjects.AppLogger.LogException("ControlExtensions.GetDateTimeToString_E: ", exp);
			}
			return "";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetNullDateTimeToString(this DateTime? oDateTime)
		{
			// Null gives an empty string; a value is formatted with the shared culture's default
			// pattern.
			return oDateTime.HasValue ? oDateTime.Value.GetDateTimeToString() : string.Empty;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetDateTimeToFormateString(this DateTime oDateTime)
		{
			try
			{
				return oDateTime.ToString("dd-MM-yyyy HH:mm:ss", GlobalObjects.oCultureInfo);
			}
			catch (Exception exp)
			{
				GlobalObjects.AppLogger.LogException("ControlExtensions.GetDateTimeToFormateString_E: ", exp);
			}
			return "";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DateTime GetStringToDateTimeFormateString(this string sDateTime)
		{
			DateTime result;
			try
			{
				if (string.IsNullOrEmpty(sDateTime))
				{
					result = Convert.ToDateTime(DateTime.MinValue.ToString(GlobalObjects.oCultureInfo), GlobalObjects.oCultureInfo);
				}
				else
				{
					result = DateTime.ParseExact(sDateTime, "dd-MM-yyyy HH:mm:ss", GlobalObjects.oCultureInfo);
				}
			}
			catch (Exception exp)
			{
				GlobalObjects.AppLogger.LogException("ControlExtensions.GetDateTimeToFormateString_E: ", exp);
				result = DateTime.MinValue;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DateTime GetStringToDateTime(this string sDateTime)
		{
			DateTime result;
			try
			{
				if (string.IsNullOrEmpty(sDateTime))
				{
					result = Convert.ToDateTime(DateTime.MinValue.ToString(GlobalObjects.oCultureInfo), GlobalObjects.oCultureInfo);
				}
				else
				{
					result = Convert.ToDateTime(sDateTime, GlobalObjects.oCultureInfo);
				}
			}
			catch (Exception exp)
			{
				GlobalObjects.AppLogger.LogException("ControlExtensions.GetStringToDateTimeFormateString_E: ", exp);
				result = DateTime.MinValue;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static T ParseEnum<T>(this string sEnumName)
		{
			return (T)((object)Enum.Parse(typeof(T), sEnumName, true));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int IntTimeToSeconds(this int nIntTime)
		{
			return 1000 * nIntTime;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int IntTimeToMinutes(this int nIntTime)
		{
			return 60000 * nIntTime;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int IntTimeToHours(this int nIntTime)
		{
			return 3600000 * nIntTime;
		}
	}
}
