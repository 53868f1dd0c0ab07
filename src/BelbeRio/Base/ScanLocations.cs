/*
 * Holds fixed registry locations as static lists and arrays for other code to read as places to
 * scan. Two path styles are used. The List<string> fields hold full paths that start with a hive
 * abbreviation (HKLM or HKCU). The string arrays and the two Run-key strings hold subkey paths
 * with no hive, so the caller picks the base key they are opened under. All fields are public,
 * static and not readonly, so every reader shares one instance and any change made at run time is
 * seen program-wide.
 */
using Microsoft.Win32;
using System.Collections.Generic;
namespace BelbeRio.Base
{
	/// <summary>
	/// Has only static members, so an instance carries no state of its own.
	/// </summary>
	public class cScanLocations
	{

		/// <summary>
		/// Covers COM class registrations, Internet Explorer extension and helper-object keys, and
		/// the services key in three numbered control sets (ControlSet001 to 003) rather than
		/// CurrentControlSet. The WOW6432Node entries are the 32-bit registry view on 64-bit
		/// Windows.
		/// </summary>
		public static List<string> Ls_HKLM_GUID_Keys = new List<string>
		{
@"HKLM\SOFTWARE\Classes\CLSID",
@"HKLM\SYSTEM\ControlSet001\SERVICES",
@"HKLM\SYSTEM\ControlSet002\SERVICES",
@"HKLM\SYSTEM\ControlSet003\SERVICES",
@"HKLM\Software\Microsoft\Internet Explorer",
@"HKLM\Software\Microsoft\Internet Explorer\Extensions",
@"HKLM\SOFTWARE\Microsoft\Internet Explorer\BrowserHelperObjects",
@"HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects",
@"HKLM\Software\Microsoft\Windows\CurrentVersion\Explorer\ShellExecuteHooks",
@"HKLM\SOFTWARE\WOW6432Node\Microsoft\Internet Explorer\Extensions",
@"HKLM\SOFTWARE\WOW6432Node\Microsoft\Internet Explorer\BrowserHelperObjects"
		};

		/// <summary>
		/// Registry key names are case-insensitive, so the SOFTWARE and Software spellings here
		/// open the same key.
		/// </summary>
		public static List<string> Ls_HKCU_GUID_Keys = new List<string>
		{
@"HKCU\Software\Microsoft\Internet Explorer",
@"HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects",
@"HKCU\Software\Microsoft\Windows\CurrentVersion\Ext\Stats",
@"HKCU\Software\Microsoft\Windows\CurrentVersion\Ext\Settings",
@"HKCU\Software\Microsoft\Internet Explorer\Extensions",
@"HKCU\SOFTWARE\Microsoft\Internet Explorer\BrowserHelperObjects",
@"HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects"
		};

		/// <summary>
		/// Holds both HKLM and HKCU entries, so a reader must take the hive from each path's prefix
		/// and not from the field name.
		/// </summary>
		public static List<string> Ls_HKLM64_GUID_Keys = new List<string>
		{
@"HKLM\SOFTWARE\Classes\WOW6432Node\CLSID",
@"HKLM\SOFTWARE\WOW6432Node\Microsoft\Internet Explorer\Extensions",
@"HKLM\SOFTWARE\WOW6432Node\Microsoft\Internet Explorer\BrowserHelperObjects",
@"HKLM\SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects",
@"HKCU\Software\Microsoft\Internet Explorer\Extensions",
@"HKCU\SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects"
		};

		/// <summary>
		/// Has a single HKCU entry.
		/// </summary>
		public static List<string> Ls_HKCU64GUID_Keys = new List<string>
		{
@"HKCU\Software\Microsoft\Internet Explorer\Extensions"
		};

		/// <summary>
		/// Installer\Products holds Windows Installer product registrations. It is listed here
		/// alongside the services key of each numbered control set and the Wow6432Node copy of
		/// Products.
		/// </summary>
		public static List<string> Ls_HKLM_ProductKeys = new List<string>
		{
@"HKLM\Software\Classes\Installer\Products",
@"HKLM\SYSTEM\ControlSet001\services",
@"HKLM\SYSTEM\ControlSet002\services",
@"HKLM\SYSTEM\ControlSet003\services",
@"HKLM\Software\WOW6432Node\Classes\Installer\Products"
		};

		public static List<string> Ls_HKLM64_ProductKeys = new List<string>
		{
@"HKLM\Software\WOW6432Node\Classes\Installer\Products",
@"HKLM\SYSTEM\ControlSet002\services",
@"HKLM\SYSTEM\ControlSet003\services"
		};

		/// <summary>
		/// Paths with per-user software, class and Active Setup component entries.
		/// </summary>
		public static List<string> LS_HKCU_SoftwareKeys = new List<string>
		{
@"HKCU\Software",
@"HKCU\Software\Classes",
@"HKCU\Software\Classes\Applications",
@"HKCU\Classes\Protocols\Handler",
@"HKCU\SOFTWARE\Microsoft\Active Setup\Installed Components"
		};

		public static List<string> Ls_HKLM_SoftwareKeys = new List<string>
		{
@"HKCU\Software",
@"HKCU\Classes\Protocols\Handler",
@"HKCU\SOFTWARE\Microsoft\Active Setup\Installed Components"
		};

		public static List<string> Ls_HKCU64_SoftwareKeys = new List<string>
		{
@"HKCU\Software"
		};

		public static List<string> Ls_HKLM64_SoftwareKeys = new List<string>
		{
@"HKCU\Software",
@"HKCU\Classes\Protocols\Handler"
		};

		/// <summary>
		/// The bare "HKCU" entry names the hive root itself. The other entries point at Internet
		/// Explorer's Main and SearchUrl keys.
		/// </summary>
		public static List<string> LS_HKCU_IEUrlLoc = new List<string>
		{
@"HKCU",
@"HKCU\Software\Microsoft\Internet Explorer\Main",
@"HKCU\SOFTWARE\Microsoft\Internet Explorer\SearchUrl"
		};

		public static List<string> LS_HKLM_IEUrlLoc = new List<string>
		{
@"HKCU",
@"HKLM\Software\Microsoft\Internet Explorer\Main\Default_Page_URL",
@"HKCU\Software\Microsoft\Internet Explorer\Main",
@"HKCU\SOFTWARE\Microsoft\Internet Explorer\SearchUrl"
		};

		public static List<string> LS_HKLM64_IEUrlLoc = new List<string>
		{
@"HKCU"
		};

		/// <summary>
		/// Relative subkey paths include the Uninstall list, the Run autostart key, logoff-script
		/// policy and the My Computer namespace.
		/// </summary>
		public static string[] strHKLM = new string[]
		{
			"Software",
			"SOFTWARE\\Wow6432Node\\Classes",
			"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall",
			"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run",
			"SOFTWARE\\Policies\\Microsoft\\Windows\\System\\Scripts\\Logoff",
			"Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\MyComputer\\NameSpace"
		};

		/// <summary>
		/// Wow6432Node subkeys, the 32-bit view of the registry on 64-bit Windows.
		/// </summary>
		public static string[] strHKLMWOW = new string[]
		{
			"Software\\Wow6432Node\\Microsoft\\Microsoft Games\\Chess",
			"Software\\Wow6432Node\\Microsoft\\Downloaded Program Files",
			"Software\\Wow6432Node\\Microsoft\\Internet Explorer\\Low Rights\\ElevationPolicy"
		};

		/// <summary>
		/// Holds the six entries of strHKLM followed by the three of strHKLMWOW, in the same order,
		/// as a separate array. Editing either of those arrays does not change this one.
		/// </summary>
		public static string[] strHKCU = new string[]
		{
			"Software",
			"SOFTWARE\\Wow6432Node\\Classes",
			"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall",
			"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run",
			"SOFTWARE\\Policies\\Microsoft\\Windows\\System\\Scripts\\Logoff",
			"Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\MyComputer\\NameSpace",
			"Software\\Wow6432Node\\Microsoft\\Microsoft Games\\Chess",
			"Software\\Wow6432Node\\Microsoft\\Downloaded Program Files",
			"Software\\Wow6432Node\\Microsoft\\Internet Explorer\\Low Rights\\ElevationPolicy"
		};

		/// <summary>
		/// Programs listed under the Run key start at user logon. The path is relative, so it can
		/// be opened under HKLM or HKCU.
		/// </summary>
		public static string runKeyAll = @"Software\Microsoft\Windows\CurrentVersion\Run";

		/// <summary>
		/// The same Run key as 32-bit programs see it on 64-bit Windows, where registry redirection
		/// stores it under Wow6432Node.
		/// </summary>
		public static string runKeyAllTree = @"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Run";

		/// <summary>
		/// Relative paths for Internet Explorer search scopes, toolbars, extensions, browser helper
		/// objects, URL search hooks, shell-execute hooks and approved shell extensions.
		/// </summary>
		public static string[] IE_ExtensionRegistry = new string[]
		{
@"SOFTWARE\Microsoft\Internet Explorer\SearchScopes",
@"SOFTWARE\Policies\Microsoft\Internet Explorer\Recovery\\ActiveSetup\Installed Components",
@"SOFTWARE\Microsoft\Windows\CurrentVersion\Ext\CLSID",
@"SOFTWARE\Microsoft\Windows\CurrentVersion\Ext\PreApproved",
@"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer\Extensions",
@"SOFTWARE\Microsoft\Internet Explorer\Extensions",
@"SOFTWARE\Microsoft\Internet Explorer\Toolbar",
@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects",
@"Software\Microsoft\Windows\CurrentVersion\Explorer\ShellExecuteHooks",
@"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer\Extensions",
@"SOFTWARE\Microsoft\Internet Explorer",
@"SOFTWARE\Microsoft\Windows\CurrentVersion\UrlSearchHooks",
@"SOFTWARE\Microsoft\Windows\CurrentVersion\Shell Extensions\Approved",
@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects"
		};

		/// <summary>
		/// NDP holds installed .NET Framework versions, and Active Setup is listed in both its
		/// native and Wow6432Node views.
		/// </summary>
		public static string[] PluginsRegistry = new string[]
		{
			@"Software\Microsoft\NET Framework Setup\NDP",
			@"Software\Microsoft\Active Setup",
			@"SOFTWARE\Wow6432Node\Microsoft\Active Setup"
		};
	}
}
