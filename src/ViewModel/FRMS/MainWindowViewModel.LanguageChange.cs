// The language switch of another product version (cGeneralSettings, cDatabaseMgr, cPlanModel, cLicenceManger, ResourceTranslator:
// none of them stands in this program), moved out of MainWindowViewModel.Commands.cs. Left out of the build; nothing creates it.
// The language switch that works is ChangeApplicationLanguage (src/ViewModel/FRMS/MainWindowViewModel.cs).
using BelbeRio.Base;
using BelbeRio.Upgrader;
using TALREVIK.Model.Common;
using TALREVIK.ViewModel.UC;
using TALREVIK.ViewModel.Utils;
using TALREVIK.Views.Splash;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace TALREVIK.ViewModel.FRMS
{
	public partial class MainWindowViewModel
	{
		/// <summary>
		/// Holds the view model and the country to restore, so OnLanguageChanged can run later
		/// without arguments.
		/// </summary>
		private sealed class LanguageChangeClosure
		{
			public MainWindowViewModel owner;

			public CountryNameModel origValue;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public LanguageChangeClosure()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void OnLanguageChanged()
			{
				GlobalObjects.GENERAL_SETTINGS.LangAbv = owner.SelectedLanguage.ShortNameAbv;
				// The country abbreviation is stored lower-cased; the language abbreviation is
				// stored as given.
				GlobalObjects.GENERAL_SETTINGS.CountryAbv = owner.SelectedLanguage.SelectedCountryName.sCountryAbv.ToLower();
				TALREVIK.Model.Common.cPlanModel.SELECTEDLANG = owner.SelectedLanguage.ShortNameAbv;
				TALREVIK.ViewModel.Common.cLicenceManger.oCurrent.SettingsChanged(owner.SelectedLanguage.ShortNameAbv);
				// The "0" prefix turns an empty ID into 0 instead of a FormatException, and "12"
				// still becomes 12. An ID with non-digits still throws.
				uint num = Convert.ToUInt32("0" + owner.SelectedLanguage.SelectedCountryName.ID);
				cGeneralSettings.SwitchOffLanguage(GlobalObjects.GENERAL_SETTINGS.LangAbv, num);
				if (!cGeneralSettings.bFilesCopiedToOffLang)
				{
					IEnumerable<LanguageSettings> source = GlobalObjects.GENERAL_SETTINGS.LanguageList.Where((LanguageSettings x) => x.ShortNameAbv == GlobalObjects.GENERAL_SETTINGS.LangAbv);
					// FirstOrDefault passes null when no list entry matches LangAbv.
					cGeneralSettings.SetLanguageList(source.FirstOrDefault());
				}
				cGeneralSettings.SaveAllSettings();
				cDatabaseMgr.LoadLanguage(GlobalObjects.GENERAL_SETTINGS.LangAbv);
				owner.ResourceTranslator.RefreshAllResources();
				// Writes the backing field and raises the change by hand, so the SelectedLanguage
				// setter does not run again.
				owner._SelectedLanguage = origValue;
				owner.OnPropertyChanged("SelectedLanguage");
			}
		}
	}
}
