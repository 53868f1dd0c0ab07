/*
 * Extends ServiceController so a service also reports its executable path from the registry, and
 * so dependency lookups return the extended type. Each property fills a private field on first
 * read and returns that stored value on later reads. The static GetServices overloads take the
 * base class's service list for a machine and rebuild each entry from its service name and machine
 * name.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ServiceProcess;
namespace BelbeRio.Base
{
	public class cServiceController : ServiceController
	{
		private string m_ImagePath;

		private cServiceController[] m_DependentServices;

		private cServiceController[] m_ServicesDependedOn;

		/// <summary>
		/// Environment variables are expanded from this process's environment, even when the
		/// service runs on a remote machine.
		/// </summary>
		public string ImagePath
		{
			get
			{
				bool flag = this.m_ImagePath == null;
				if (flag)
				{
					this.m_ImagePath = this.GetImagePath();
				}
				return this.m_ImagePath;
			}
		}

		/// <summary>
		/// Declared with new, so it hides rather than overrides the base property. Reading it
		/// through a ServiceController reference returns the base array.
		/// </summary>
		public new cServiceController[] DependentServices
		{
			get
			{
				bool flag = this.m_DependentServices == null;
				if (flag)
				{
					this.m_DependentServices = cServiceController.GetServices(base.DependentServices);
				}
				return this.m_DependentServices;
			}
		}

		public new cServiceController[] ServicesDependedOn
		{
			get
			{
				bool flag = this.m_ServicesDependedOn == null;
				if (flag)
				{
					this.m_ServicesDependedOn = cServiceController.GetServices(base.ServicesDependedOn);
				}
				return this.m_ServicesDependedOn;
			}
		}

		public cServiceController()
		{
		}

		public cServiceController(string name) : base(name)
		{
		}

		public cServiceController(string name, string machineName) : base(name, machineName)
		{
		}

		/// <summary>
		/// "." denotes the local machine.
		/// </summary>
		public new static cServiceController[] GetServices()
		{
			return cServiceController.GetServices(".");
		}

		public new static cServiceController[] GetServices(string machineName)
		{
			return cServiceController.GetServices(ServiceController.GetServices(machineName));
		}

		private string GetImagePath()
		{
			string name = @"SYSTEM\CurrentControlSet\Services\" + this.ServiceName;
			Microsoft.Win32.RegistryKey localMachine = Microsoft.Win32.Registry.LocalMachine;
			Microsoft.Win32.RegistryKey registryKey;
			// An empty name or "." means the local machine. Any other name opens that machine's
			// LocalMachine hive remotely.
			bool flag = this.MachineName != "" && this.MachineName != ".";
			if (flag)
			{
				registryKey = Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, this.MachineName).OpenSubKey(name);
			}
			else
			{
				registryKey = localMachine.OpenSubKey(name);
			}
			// If the key or its ImagePath value is missing, a null is dereferenced and a
			// NullReferenceException is thrown.
			string path = registryKey.GetValue("ImagePath").ToString();
			registryKey.Close();
			return this.ExpandEnvironmentVariables(path);
		}

		private string ExpandEnvironmentVariables(string path)
		{
			return Environment.ExpandEnvironmentVariables(path);
		}

		private static cServiceController[] GetServices(ServiceController[] systemServices)
		{
			// Capacity equals the input length because one wrapper is made per service.
			List<cServiceController> list = new List<cServiceController>(systemServices.Length);
			foreach (ServiceController serviceController in systemServices)
			{
				// Each wrapper is a new object with empty cached fields.
				list.Add(new cServiceController(serviceController.ServiceName, serviceController.MachineName));
			}
			return list.ToArray();
		}
	}
}
