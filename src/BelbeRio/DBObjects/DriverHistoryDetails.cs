/*
 * Carries one detailed driver history record, pairing a category (its name and GUID) with a driver
 * name, a type and two time values. Each property is a direct read and write of its field, with no
 * validation or conversion.
 */
using System;
using System.Runtime.CompilerServices;

namespace BelbeRio.DBObjects
{
	public class DriverHistoryDetails
	{
		private int id;
		private string categoryName;
		private string driverName;
		private string type;
		/// <summary>
		/// Date holds a string while dtRecordTime below holds a DateTime; the class keeps the two
		/// separately and never derives one from the other.
		/// </summary>
		private string date;
		private string categoryGuid;
		/// <summary>
		/// If it is never set, this stays at DateTime.MinValue, which a caller sorting or filtering
		/// by record time has to expect.
		/// </summary>
		private DateTime dtRecordTime;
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

		public string CategoryName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return categoryName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				categoryName = value;
			}
		}

		public string DriverName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return driverName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				driverName = value;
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

		public string CategoryGUID
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return categoryGuid;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				categoryGuid = value;
			}
		}

		public DateTime DtRecordTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return dtRecordTime;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				dtRecordTime = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DriverHistoryDetails()
		{
		}
	}
}
