/*
 * Holds the values for one order as a mutable bag: machine, order and gateway identifiers, contact
 * and billing details, a product name, a license key and the order date. Every property reads or
 * writes its backing field directly, with no checks or conversion, so an instance carries whatever
 * the caller last assigned.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

namespace BelbeRio.Base
{
	/// <summary>
	/// The FullTrust demand is placed on the class as a whole, so under code access security every
	/// caller in the stack must hold full trust before any member of the class runs.
	/// </summary>
	[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public class cCdnOrderParam
	{
		private string machineId;
		private string orderId;
		private string gatewayName;
		private string ipAdress;
		/// <summary>
		/// If it is never set, this DateTime keeps its default, DateTime.MinValue, rather than
		/// null, so an order built without a date still reports one.
		/// </summary>
		private DateTime orderDate;
		private string productName;
		private string username;
		private string email;
		private string billDescriptor;
		private string licenseKey;
		public string MachineId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return machineId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				machineId = value;
			}
		}

		public string OrderId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return orderId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				orderId = value;
			}
		}

		public string GatewayName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return gatewayName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				gatewayName = value;
			}
		}

		public string IpAdress
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ipAdress;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ipAdress = value;
			}
		}

		public DateTime OrderDate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return orderDate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				orderDate = value;
			}
		}

		public string ProductName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return productName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				productName = value;
			}
		}

		public string Username
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return username;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				username = value;
			}
		}

		public string Email
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return email;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				email = value;
			}
		}

		public string BillDescriptor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return billDescriptor;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				billDescriptor = value;
			}
		}

		public string LicenseKey
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return licenseKey;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				licenseKey = value;
			}
		}

		/// <summary>
		/// Leaves every string field null and the date at its default; callers fill the values one
		/// by one through the setters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public cCdnOrderParam()
		{
		}
	}
}
