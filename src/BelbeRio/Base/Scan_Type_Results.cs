/*
 * Describes one kind of scan result for XML serialization: its super, main and sub category,
 * result type, icon path and whether it is selected. Only SelectedState raises PropertyChanged, so
 * it is the one value a bound view follows as it changes.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BelbeRio.Base
{
	/// <summary>
	/// XmlRoot and XmlType both give SCR, so the element is named SCR both as the document root and
	/// when nested inside another element.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName="SCR")]
	[XmlType(TypeName="SCR")]
	public class Scan_Type_Results : INotifyPropertyChanged
	{
		//vars
		private eSuperSections _superCatagory;
		private eBaseSections _mainCatagory;
		private eSubTypes _subCatagory;
		private REG_RESULT_TYPE _resultType;
		private bool _SelectedState;
		private string _iconPath;

        [XmlElement("SC")]
		public eSuperSections SuperCatagory
		{
			get
			{
				return this._superCatagory;
			}
			set
			{
				this._superCatagory = value;
			}
		}
		
		[XmlElement("MC")]
		public eBaseSections MainCatagory
		{
			get
			{
				return this._mainCatagory;
			}
			set
			{
				this._mainCatagory = value;
			}
		}
		
		[XmlElement("SUC")]
		public eSubTypes SubCatagory
		{
			get
			{
				return this._subCatagory;
			}
			set
			{
				this._subCatagory = value;
			}
		}
		
		[XmlElement("RT")]
		public REG_RESULT_TYPE ResultType
		{
			get
			{
				return this._resultType;
			}
			set
			{
				this._resultType = value;
			}
		}
		
		[XmlElement("SS")]
		public bool SelectedState
		{
			get
			{
				return this._SelectedState;
			}
			set
			{
				this._SelectedState = value;
				this.OnPropertyChanged("SelectedState");
			}
		}
		
		[XmlElement("ICO")]
		public string sIconPath
		{
			get
			{
				return this._iconPath;
			}
			set
			{
				this._iconPath = value;
			}
		}
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		private void OnPropertyChanged(string info)
		{
			PropertyChangedEventHandler eh = this.PropertyChanged;
			if (eh != null)
			{
				eh(this, new PropertyChangedEventArgs(info));
			}
		}
		
		/// <summary>
		/// New instances start selected. The XML reader also calls this constructor, so a saved
		/// record that lacks the SS element reads back as true.
		/// </summary>
		public Scan_Type_Results()
		{
			this._SelectedState = true;
		}
	}
}
