/*
 * Holds a sale price description, its found description, a language code and a country code as
 * strings that XmlSerializer writes and reads through the public properties.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace BelbeRio.Upgrader
{
	/// <summary>
	/// Serialized under the XML type name ACTPD rather than the class name.
	/// </summary>
	[Serializable]
	[XmlType("ACTPD")]
	public class cPriceDetail
	{
		private string salePriceDesc;
		private string salePriceFoundDesc;
		private string langcode;
		private string countryCode;
		public string SalePriceDesc
		{
			// NoInlining stops the JIT inlining these accessors; values pass through unchecked, so
			// null stays null.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.salePriceDesc;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.salePriceDesc = value;
			}
		}
		public string SalePriceFoundDesc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.salePriceFoundDesc;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.salePriceFoundDesc = value;
			}
		}
		public string Langcode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.langcode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.langcode = value;
			}
		}
		public string CountryCode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.countryCode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.countryCode = value;
			}
		}
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor; every field starts null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public cPriceDetail()
		{
		}
	}
}
