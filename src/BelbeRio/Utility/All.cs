/*
 * Holds three serializable data records: a temperature reading with a name and two text fields, a
 * PC network security entry, and a services summary of counts. Each property reads or writes its
 * own backing field. The only logic is in cPcNetworkSecurity, whose status is worked out from its
 * install status and security type on first read. No class checks its values or ties its fields
 * together.
 */
using System;
using System.Runtime.CompilerServices;

namespace BelbeRio.Utility;

[Serializable]
public class cTemperature
{
	/// <summary>
	/// Plain double with no unit or range enforced; CriticalTripPoint and ThermalStamp are strings,
	/// and this class never compares the reading against them.
	/// </summary>
	private double currentValue;

	private string instanceName;

	private string criticalTripPoint;

	private string thermalStamp;

	public double CurrentValue
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return currentValue;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			currentValue = value;
		}
	}

	public string InstanceName
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return instanceName;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			instanceName = value;
		}
	}

	public string CriticalTripPoint
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return criticalTripPoint;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			criticalTripPoint = value;
		}
	}

	public string ThermalStamp
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return thermalStamp;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			thermalStamp = value;
		}
	}
}
[Serializable]
public class cPcNetworkSecurity
{
	/// <summary>
	/// Zero means not yet worked out; the Status getter fills it in and keeps the result.
	/// </summary>
	private BelbeRio.Base.cEnumsAll.eStatus _Status;

	private BelbeRio.Base.cEnumsAll.ePCNetworkSC secType;

	private string description;

	private BelbeRio.Base.cEnumsAll.eInstallStatus installStatus;

	private string toolTip;

	public BelbeRio.Base.cEnumsAll.eStatus Status
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// Only a zero status is derived, so a status set through the setter, or one derived
			// earlier, stays even if InstallStatus or SecType change later. Install statuses
			// outside 0 to 3 leave it at zero, so the switch runs again on the next read.
			if ((int)_Status == 0)
			{
				switch ((int)InstallStatus)
				{
				case 0:
				case 1:
					_Status = BelbeRio.Base.cEnumsAll.eStatus.Excellent;
					break;
				case 2:
				case 3:
					// For example, InstallStatus 2 with SecType Antivirus or SecType 0 gives 4,
					// and InstallStatus 3 with any other SecType gives 3.
					_Status = (BelbeRio.Base.cEnumsAll.eStatus)((SecType == BelbeRio.Base.cEnumsAll.ePCNetworkSC.Antivirus || (int)SecType == 0) ? 4 : 3);
					break;
				}
			}
			return _Status;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_Status = value;
		}
	}

	public BelbeRio.Base.cEnumsAll.ePCNetworkSC SecType
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return secType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			secType = value;
		}
	}

	public string Description
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return description;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			description = value;
		}
	}

	public BelbeRio.Base.cEnumsAll.eInstallStatus InstallStatus
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return installStatus;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			installStatus = value;
		}
	}

	public string sToolTip
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return toolTip;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			toolTip = value;
		}
	}
}
[Serializable]
public class cServiceSummary
{
	private BelbeRio.Base.cEnumsAll.eStatus _Status;

	/// <summary>
	/// The counts are set independently; nothing keeps the running counts within TotalServices or
	/// derives Status from them.
	/// </summary>
	private int totalServices;

	private int runningServices;

	private int msRunningServices;

	private int msStoppedServices;

	public BelbeRio.Base.cEnumsAll.eStatus Status
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _Status;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_Status = value;
		}
	}

	public int TotalServices
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return totalServices;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			totalServices = value;
		}
	}

	public int RunningServices
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return runningServices;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			runningServices = value;
		}
	}

	public int MsRunningServices
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return msRunningServices;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			msRunningServices = value;
		}
	}

	public int MsStoppedServices
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return msStoppedServices;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			msStoppedServices = value;
		}
	}
}
