/*
 * Holds one driver history entry: a numeric id plus a type, an install id and a date, all kept as
 * plain strings that the property accessors pass through unchanged.
 */
using System;
using System.Runtime.CompilerServices;

namespace BelbeRio.DBObjects
{
	public class DriverHistory
	{
		private int id;
		private string type;
		private string installId;
		/// <summary>
		/// The date is a string, not a DateTime, so its format is whatever the code that fills it
		/// supplies, and no parsing happens here.
		/// </summary>
		private string date;
		public int Id
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return id;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				id = value;
			}
		}

		public string Type
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return type;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				type = value;
			}
		}

		public string InstallId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return installId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				installId = value;
			}
		}

		public string Date
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return date;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				date = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DriverHistory()
		{
		}
	}
}
