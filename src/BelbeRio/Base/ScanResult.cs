/*
 * Holds one scan finding as an XML-serializable record with change notification: the driver or
 * component item that was found, plus the strings, ids and flags shown or saved with it. Setters
 * of the bound properties raise PropertyChanged through OnPropertyChanged, while the file, title
 * and text properties set their fields silently. The read-only properties type, scanResultStatus,
 * fixLater and Severity are worked out from DriverFoundItem first, then GameComponentFoundItem,
 * and Severity builds on scanResultStatus. Members marked XmlIgnore stay out of the saved XML, and
 * the short element names such as FN, DR and DP are the names written to the file.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BelbeRio.DriverLib;
using System.IO;

namespace BelbeRio.Base
{
	/// <summary>
	/// XmlType fixes the serialized type name as LSD, so renaming the class does not change the XML
	/// it reads or writes.
	/// </summary>
	[Serializable]
	[XmlType("LSD")]
	public class ScanResult : INotifyPropertyChanged
	{
		//Main Vars
		private string _key;
		private string _value;
		private string _data;
		private string _imagePath;
		private string _name;
		private int _id;
		private int _scope;
		private bool _check;
		private string _imageLevelPath;
		private eSubTypes _esubCat;
		private string rtString;
		private int nCleaned;
		
		// vars/Field
		[XmlIgnore]
		public Guid sGuid;
		private string _subCategoryString;
		private string _fileName;
		private string _directory;
		
		private string _DisplayName;
		private string _startupName;
		private bool _registry32BitView;
		private string _title1;
		private string _title2;
		private string _title3;
		private string _title4;
		private string _txtSeverity;
		private string _txtScanPhase;
		private string _txtKey;
		private string _txtValue;
		private string _txtData;
		private DriverInformation _driverFoundItem;
		private ComponentInformation _gameComponentFoundItem;
		
		[XmlIgnore]
		public string RootString
		{
			get
			{
				return this.rtString;
			}
			set
			{
				this.rtString = value;
				this.OnPropertyChanged("RootString");
			}
		}
		
		[XmlElement("Key")]
		public string Key
		{
			get
			{
				return this._key;
			}
			set
			{
				this._key = value;
				this.OnPropertyChanged("Key");
			}
		}
		
		[XmlElement("Value")]
		public string Value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
				this.OnPropertyChanged("Value");
			}
		}
		
		[XmlElement("Data")]
		public string Data
		{
			get
			{
				return this._data;
			}
			set
			{
				this._data = value;
				this.OnPropertyChanged("Data");
			}
		}

		/// <summary>
		/// Tests a code point against the XML 1.0 Char ranges: tab, line feed, carriage return,
		/// 0x20 to 0xD7FF, 0xE000 to 0xFFFD and 0x10000 to 0x10FFFF. For example, 8 (backspace)
		/// gives false, 55296 (a surrogate) gives false, 65534 gives false and 65536 gives true.
		/// </summary>
		public bool IsLegalXmlChar(int character)
		{
			if((((character == 9 || character == 10) || character == 13) || ((character >= 32) && (character <= 55295))))
			{
				return true;
			}
			return ((character >= 57344) && (character <= 65533)) || ((character >= 65536) && (character <= 1114111));
		}
		
		[XmlElement("Check")]
		public bool Check
		{
			get
			{
				return this._check;
			}
			set
			{
				this._check = value;
				this.OnPropertyChanged("Check");
			}
		}
		
		[XmlIgnore]
		public string ImagePath
		{
			get
			{
				return this._imagePath;
			}
			set
			{
				this._imagePath = value;
				this.OnPropertyChanged("ImagePath");
			}
		}
		
		[XmlElement("Name")]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
				this.OnPropertyChanged("Name");
			}
		}
		
		[XmlElement("Id")]
		public int Id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
				this.OnPropertyChanged("Id");
			}
		}
		
		[XmlElement("Scope")]
		public int Scope
		{
			get
			{
				return this._scope;
			}
			set
			{
				this._scope = value;
				this.OnPropertyChanged("Scope");
			}
		}
		
		[XmlIgnore]
		public string ImageLevelPath
		{
			get
			{
				return this._imageLevelPath;
			}
			set
			{
				this._imageLevelPath = value;
				this.OnPropertyChanged("ImageLevelPath");
			}
		}
		
		/// <summary>
		/// Sets the key, value, data, name and image path fields to empty strings rather than null.
		/// FileName, Directory, the titles and the text fields stay null. XmlSerializer calls this
		/// constructor when it reads a record, so the same defaults apply to any element missing
		/// from the file.
		/// </summary>
		public ScanResult()
		{
			this._key = "";
			this._value = "";
			this._data = "";
			this._imagePath = "";
			this._name = "";
			this._imageLevelPath = "";
			this.rtString = string.Empty;
			this.sGuid = Guid.NewGuid();
		}
		
		/// <summary>
		/// Copies each argument as given, so a null passed here stays null, unlike the empty
		/// strings set by the parameterless constructor. Note that scope comes before id in the
		/// parameter list.
		/// </summary>
		public ScanResult(string key, string value, string data, string img, string name, int scope, int id, eSubTypes esubCat, string imgLev)
		{
			this._key = key;
			this._value = value;
			this._data = data;
			this._imagePath = img;
			this._name = name;
			this._id = id;
			this._scope = scope;
			this._esubCat = esubCat;
			this._imageLevelPath = imgLev;
			this.rtString = string.Empty;
			this.sGuid = Guid.NewGuid();
		}
		
		[XmlElement("SubCategory")]
		public eSubTypes SubCategory
		{
			get
			{
				return this._esubCat;
			}
			set
			{
				this._esubCat = value;
				this.OnPropertyChanged("SubCategory");
			}
		}
		
		/// <summary>
		/// Not serialized and raises no PropertyChanged, so a view bound to it will not refresh
		/// when it changes.
		/// </summary>
		[XmlIgnore]
		public string SubCategoryString
		{
			get
			{
				return this._subCategoryString;
			}
			set
			{
				this._subCategoryString = value;
			}
		}
		
		[XmlElement("Cleaned")]
		public int Cleaned
		{
			get
			{
				return this.nCleaned;
			}
			set
			{
				this.nCleaned = value;
				this.OnPropertyChanged("Cleaned");
			}
		}
		
		[XmlElement("FN")]
		public string FileName
		{
			get
			{
				return this._fileName;
			}
			set
			{
				this._fileName = value;
			}
		}
		
		[XmlElement("DR")]
		public string Directory
		{
			get
			{
				return this._directory;
			}
			set
			{
				this._directory = value;
			}
		}
		
		/// <summary>
		/// Returns FileName while no display name is set, and setting null brings that fallback
		/// back. Because the serializer reads through this getter, a record saved with only
		/// FileName "a.sys" is written with DP "a.sys" and reads back with that name stored.
		/// </summary>
		[XmlElement("DP")]
		public string DisplayName
		{
			get
			{
				return this._DisplayName ?? this.FileName;
			}
			set
			{
				this._DisplayName = value;
			}
		}
		
		[XmlElement("SPN")]
		public string StartupName
		{
			get
			{
				return this._startupName;
			}
			set
			{
				this._startupName = value;
			}
		}
		
		[XmlElement("RGVW")]
		public bool Registry32BitView
		{
			get
			{
				return this._registry32BitView;
			}
			set
			{
				this._registry32BitView = value;
			}
		}
		
		[XmlIgnore]
		public string FullPath
		{
			get
			{
				// Null parts are replaced by empty strings because Path.Combine throws on null.
				// For example, Directory "C:\Drivers" and FileName "x.sys" give
				// "C:\Drivers\x.sys", and a null Directory gives just "x.sys".
				return Path.Combine(this.Directory ?? "", this.FileName ?? "");
			}
		}
		
		[XmlIgnore]
		public string Title1
		{
			get
			{
				return this._title1;
			}
			set
			{
				this._title1 = value;
			}
		}
		
		[XmlIgnore]
		public string Title2
		{
			get
			{
				return this._title2;
			}
			set
			{
				this._title2 = value;
			}
		}
		
		[XmlIgnore]
		public string Title3
		{
			get
			{
				return this._title3;
			}
			set
			{
				this._title3 = value;
			}
		}
		
		[XmlIgnore]
		public string Title4
		{
			get
			{
				return this._title4;
			}
			set
			{
				this._title4 = value;
			}
		}
		
		[XmlIgnore]
		public string TxtSeverity
		{
			get
			{
				return this._txtSeverity;
			}
			set
			{
				this._txtSeverity = value;
			}
		}
		
		[XmlIgnore]
		public string TxtScanPhase
		{
			get
			{
				return this._txtScanPhase;
			}
			set
			{
				this._txtScanPhase = value;
			}
		}
		
		[XmlIgnore]
		public string TxtKey
		{
			get
			{
				return this._txtKey;
			}
			set
			{
				this._txtKey = value;
			}
		}
		
		[XmlIgnore]
		public string txtValue
		{
			get
			{
				return this._txtValue;
			}
			set
			{
				this._txtValue = value;
			}
		}

		[XmlIgnore]
		public string txtData
		{
			get
			{
				return this._txtData;
			}
			set
			{
				this._txtData = value;
			}
		}
		
		[XmlElement("DU")]
		public DriverInformation DriverFoundItem
		{
			get
			{
				return this._driverFoundItem;
			}
			set
			{
				this._driverFoundItem = value;
			}
		}
		
		[XmlElement("GCU")]
		public ComponentInformation GameComponentFoundItem
		{
			get
			{
				return this._gameComponentFoundItem;
			}
			set
			{
				this._gameComponentFoundItem = value;
			}
		}
		
		/// <summary>Driver or component, by the item found.</summary>
		[XmlIgnore]
		public cEnumsAll.eScanType type
		{
			// Any record without a driver item counts as a component, even when
			// GameComponentFoundItem is also null.
			get { return DriverFoundItem != null ? cEnumsAll.eScanType.Driver : cEnumsAll.eScanType.BITCPComponent; }
		}

		/// <summary>Outdated or up to date, by the item found.</summary>
		[XmlIgnore]
		public cEnumsAll.eScanResultStatus scanResultStatus
		{
			// The driver item wins when both items are set. With neither set, the result is
			// UpToDate.
			get { return (DriverFoundItem != null ? DriverFoundItem.IsOutdated : GameComponentFoundItem != null && GameComponentFoundItem.IsOutdated) ? cEnumsAll.eScanResultStatus.OutDated : cEnumsAll.eScanResultStatus.UpToDate; }
		}

		[XmlIgnore]
		public cEnumsAll.eBITDrvSeverity Severity
		{
			// OutDated maps to Drv_Outdated and every other status maps to Sev_Normal, for
			// components as well as drivers.
			get { return scanResultStatus == cEnumsAll.eScanResultStatus.OutDated ? cEnumsAll.eBITDrvSeverity.Drv_Outdated : cEnumsAll.eBITDrvSeverity.Sev_Normal; }
		}

		/// <summary>Chosen for the update (the item's check box).</summary>
		[XmlIgnore]
		public bool selected
		{
			// Raises no change event of its own; a change to it is announced only under the name
			// Check.
			get { return Check; }
		}

		/// <summary>Left for later: the item is on the ignore list.</summary>
		[XmlIgnore]
		public bool fixLater
		{
			// Uses the same driver-first order as scanResultStatus and gives false when neither
			// item is set.
			get { return DriverFoundItem != null ? DriverFoundItem.IsIgnored : GameComponentFoundItem != null && GameComponentFoundItem.IsIgnored; }
		}

		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The handler is copied to a local before the null test, so a handler removed on another
		/// thread between the test and the call cannot cause a null invocation.
		/// </summary>
		private void OnPropertyChanged(string info)
		{
			PropertyChangedEventHandler eh = this.PropertyChanged;
			if (eh != null)
			{
				eh(this, new PropertyChangedEventArgs(info));
			}
		}
	}
}
