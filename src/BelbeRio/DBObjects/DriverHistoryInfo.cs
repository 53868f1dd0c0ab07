/*
 * Stores a snapshot of one driver's state: identity fields (keys, install id, driver id, hardware
 * and compatible ids), display data (name, class GUID, category, icon index), details of the
 * installed driver, and several status flags. All properties are plain pass-through accessors, so
 * the object holds exactly what its creator assigned. It enforces no relation between fields, such
 * as a match between DriverId and DriverKey.
 */
using System.Runtime.CompilerServices;

namespace BelbeRio.DBObjects
{
	public class DriverHistoryInfo
	{
		/// <summary>
		/// Id and driverId are separate integers, and nothing here links them; both stay at 0 until
		/// assigned.
		/// </summary>
		private int id;
		private string driverKey;
		private string installId;
		private int driverId;
		private string driverName;
		private string classGuid;
		private string categoryName;
		/// <summary>
		/// An int that defaults to 0, so an unset record cannot be told apart from one whose index
		/// was set to 0.
		/// </summary>
		private int iconIndex;
		/// <summary>
		/// The Is* fields (connected, signed, ignored, outdated) are strings, not bools; their
		/// values are whatever the filling code writes, and an unset one is null rather than false.
		/// </summary>
		private string isConnected;
		/// <summary>
		/// Hardware and compatible ids are each held as a single string, so any several ids have to
		/// be packed into one value by the caller.
		/// </summary>
		private string hardwareId;
		private string compatibleId;
		/// <summary>
		/// Installed date, version, publisher and rank are all strings, so comparing versions or
		/// ranks needs parsing outside this class; in ordinal string order, "10" sorts before "9".
		/// </summary>
		private string installedDate;
		private string installedVersion;
		private string installedPublisher;
		private string installedRank;
		private string isInstalledSigned;
		/// <summary>
		/// Stored as given; nothing here checks that it is a 32-character hex MD5 digest or that it
		/// is non-null.
		/// </summary>
		private string excludedMd5;
		private string isIgnored;
		private string isOutdated;
		/// <summary>
		/// Unlike the flag fields, node status is an int, and it is copied through without any
		/// mapping of its values.
		/// </summary>
		private int nodeStatus;
		/// <summary>
		/// Like installedDate, this record date is a plain string, kept separate from the installed
		/// date and not validated.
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

		public string DriverKey
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return driverKey;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				driverKey = value;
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

		public int DriverId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return driverId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				driverId = value;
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

		public string ClassGUID
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return classGuid;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				classGuid = value;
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

		public int IconIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return iconIndex;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				iconIndex = value;
			}
		}

		public string IsConnected
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return isConnected;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isConnected = value;
			}
		}

		public string HardwareId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return hardwareId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				hardwareId = value;
			}
		}

		public string CompatibleId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return compatibleId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				compatibleId = value;
			}
		}

		public string InstalledDate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return installedDate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				installedDate = value;
			}
		}

		public string InstalledVersion
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return installedVersion;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				installedVersion = value;
			}
		}

		public string InstalledPublisher
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return installedPublisher;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				installedPublisher = value;
			}
		}

		public string InstalledRank
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return installedRank;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				installedRank = value;
			}
		}

		public string IsInstalledSigned
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return isInstalledSigned;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isInstalledSigned = value;
			}
		}

		public string ExcludedMd5
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return excludedMd5;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				excludedMd5 = value;
			}
		}

		public string IsIgnored
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return isIgnored;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isIgnored = value;
			}
		}

		public string IsOutdated
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return isOutdated;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				isOutdated = value;
			}
		}

		public int NodeStatus
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return nodeStatus;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				nodeStatus = value;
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

		/// <summary>
		/// Leaves ints at 0 and strings null; this is the only constructor, so every field is set
		/// through the properties.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DriverHistoryInfo()
		{
		}
	}
}
