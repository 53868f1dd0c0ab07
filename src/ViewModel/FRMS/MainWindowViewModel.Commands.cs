/*
 * Groups the main window view model's small command helpers. Ten can-execute checks defer to the
 * shared CanExecute flag, and three helpers clear the blur from both the settings binding and the
 * main window. One-line wrappers start a child user control's move animation or reset scan and
 * cleaning state. CachedLambdas holds static delegate fields, one shared instance, and instance
 * methods with matching signatures: ScanResult filters, language and country selectors, and
 * actions that minimize or shut down the app. Backup and restore completion results are captured
 * into holder objects and replayed through the UI dispatcher, where they clear the busy flag and
 * move the wizard to its completed state.
 */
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
	public partial class MainWindowViewModel : cBaseWindowModel
	{
		/// <summary>
		/// Each of the ten checks from here through CanExecuteCommand15 ignores param and returns
		/// CanExecute, so changing that one flag changes all of their answers together.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanExecuteCommand6(object param)
		{
			return CanExecute;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanExecuteCommand7(object param)
		{
			return CanExecute;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanExecuteCommand8(object param)
		{
			return CanExecute;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanExecuteCommand9(object param)
		{
			return CanExecute;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanExecuteCommand10(object param)
		{
			return CanExecute;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanExecuteCommand11(object param)
		{
			return CanExecute;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanExecuteCommand12(object param)
		{
			return CanExecute;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanExecuteCommand13(object param)
		{
			return CanExecute;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanExecuteCommand14(object param)
		{
			return CanExecute;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanExecuteCommand15(object param)
		{
			return CanExecute;
		}

		/// <summary>
		/// Blur can be set in two places, the SettingsBlurEffect property and the main window's
		/// Effect, and both must be cleared. Each is only written when it is not already null. It
		/// reads Application.Current.MainWindow directly, so it expects a running application with
		/// a main window.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClearBlurEffect()
		{
			if (SettingsBlurEffect != null)
			{
				SettingsBlurEffect = null;
			}
			if (Application.Current.MainWindow.Effect != null)
			{
				Application.Current.MainWindow.Effect = null;
			}
		}

		/// <summary>
		/// The animation itself lives in the control's AnimationMoveUserControl; this wrapper only
		/// forwards the call to the overview control.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateOverview()
		{
			oOverview.AnimationMoveUserControl();
		}

		/// <summary>
		/// Makes the same call on oOverview as AnimateOverview, so both have the same effect.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateOverview2()
		{
			oOverview.AnimationMoveUserControl();
		}

		/// <summary>
		/// Forwards to the scan control's move animation.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateScan()
		{
			oScan.AnimationMoveUserControl();
		}

		/// <summary>
		/// Forwards to the scan result control's move animation.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateScanResult()
		{
			oScanResult.AnimationMoveUserControl();
		}

		/// <summary>
		/// Makes the same overview animation call as AnimateOverview.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateOverview3()
		{
			oOverview.AnimationMoveUserControl();
		}

		/// <summary>
		/// Makes the same call on oScanResult as AnimateScanResult.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateScanResult2()
		{
			oScanResult.AnimationMoveUserControl();
		}

		/// <summary>
		/// Forwards to the cleaning control's move animation.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateCleaning()
		{
			oCleaning.AnimationMoveUserControl();
		}

		/// <summary>
		/// Forwards to the finish control's move animation.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateFinish()
		{
			oFinish.AnimationMoveUserControl();
		}

		/// <summary>
		/// Forwards to the backup home control's move animation.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateBackupHome()
		{
			oBackupHome.AnimationMoveUserControl();
		}

		/// <summary>
		/// Delegates to the restore view model, which owns loading of its own settings.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadRestoreSettings()
		{
			oRestoreViewModel.LoadRestoreSettings();
		}

		/// <summary>
		/// Animates oRestoreDlg, the restore dialog control, not the restore view model used by
		/// LoadRestoreSettings.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateRestore()
		{
			oRestoreDlg.AnimationMoveUserControl();
		}

		/// <summary>
		/// Forwards to the activate-now control's move animation.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateActivateNow()
		{
			oActivateNow.AnimationMoveUserControl();
		}

		/// <summary>
		/// Forwards to the about-us control's move animation.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateAboutUs()
		{
			oAboutUs.AnimationMoveUserControl();
		}

		/// <summary>
		/// This and the next two wrappers all animate oGeneralSettings.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateGeneralSettings()
		{
			oGeneralSettings.AnimationMoveUserControl();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateGeneralSettings2()
		{
			oGeneralSettings.AnimationMoveUserControl();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateGeneralSettings3()
		{
			oGeneralSettings.AnimationMoveUserControl();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AnimateOverview4()
		{
			oOverview.AnimationMoveUserControl();
		}

		/// <summary>
		/// Puts both the scan screen and the overview counters back to a starting state. Progress
		/// is set to 0.0, and the progress text is taken from the SCANTEXT string resource.
		/// ScannedDriver is set to the text "0", and the driver and game totals are set to zero, so
		/// a following scan counts up from nothing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ResetScanProgress()
		{
			oScanViewModel.InitializeProgressValue = 0.0;
			oScanViewModel.ProgressText = StringLoader.GetString("SCANTEXT");
			oScanViewModel.ScannedDriver = "0";
			oOverviewViewModel.iTotalDrvcount = 0;
			oOverviewViewModel.iTotalGamecount = 0;
		}

		/// <summary>
		/// Sets an empty string rather than null, so anything reading CurrentScanPath gets a
		/// string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClearCurrentScanPath()
		{
			oScanViewModel.CurrentScanPath = "";
		}

		/// <summary>
		/// Only turns the cancel-clean button on; nothing here turns it off again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EnableCancelCleanButton()
		{
			oCleaningViewModel.IsEnableCancelCleanBtn = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReadFluidDesignUtils()
		{
			var fluidDesignUtils = oFluidDesignUtils;
		}

		/// <summary>
		/// Makes the same two guarded clears as ClearBlurEffect, with the same need for a main
		/// window.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClearBlurEffect2()
		{
			if (SettingsBlurEffect != null)
			{
				SettingsBlurEffect = null;
			}
			if (Application.Current.MainWindow.Effect != null)
			{
				Application.Current.MainWindow.Effect = null;
			}
		}

		/// <summary>
		/// Makes the same two guarded clears as ClearBlurEffect.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClearBlurEffect3()
		{
			if (SettingsBlurEffect != null)
			{
				SettingsBlurEffect = null;
			}
			if (Application.Current.MainWindow.Effect != null)
			{
				Application.Current.MainWindow.Effect = null;
			}
		}

		/// <summary>
		/// Has no instance fields, so the single Instance can serve every method below. Each static
		/// field's delegate type matches the method of the same name without the Handler suffix.
		/// </summary>
		[Serializable]
		private sealed class CachedLambdas
		{
			/// <summary>
			/// Assigned once in the static constructor, before any static member is first used.
			/// </summary>
			public static readonly CachedLambdas Instance;

			public static Action ShowSplashHandler;

			/// <summary>
			/// This field and the ScanResult filter fields below have the Func&lt;ScanResult,
			/// bool&gt; shape, which fits LINQ's Where, Count and Any.
			/// </summary>
			public static Func<ScanResult, bool> IsOutdatedDriverHandler;

			public static Func<ScanResult, bool> IsOutdatedComponentHandler;

			public static Func<ScanResult, bool> IsOutdatedDriver2Handler;

			/// <summary>
			/// The (item, index) signature fits LINQ's indexed Select overload, so each cleaning
			/// entry can carry its position.
			/// </summary>
			public static Func<CleaningListDrivers, int, u<CleaningListDrivers, int>> PairWithIndexHandler;

			/// <summary>
			/// Predicate&lt;string&gt; is the shape that List&lt;string&gt;.FindAll, Exists and
			/// RemoveAll take.
			/// </summary>
			public static Predicate<string> IsBlankHandler;

			public static Predicate<string> IsBlank2Handler;

			public static Predicate<string> IsBlank3Handler;

			public static Predicate<string> IsBlank4Handler;

			public static Func<string, bool> MatchesOperatingSystemHandler;

			public static Func<ScanResult, bool> IsActiveDriverHandler;

			public static Func<ScanResult, bool> IsCheckedOutdatedDriverHandler;

			public static Action MinimizeMainWindowHandler;

			public static Action ShutdownApplicationHandler;

			public static Action ShutdownApplication2Handler;

			public static Action ShutdownApplication3Handler;

			public static Func<ScanResult, bool> IsNotCleanedHandler;

			public static Func<ScanResult, bool> IsOutdatedDriver3Handler;

			public static Func<ScanResult, bool> HasDriverHandler;

			public static Func<ScanResult, bool> HasComponentHandler;

			public static Func<ScanResult, bool> IsNeverUpdatedDriverHandler;

			public static Func<ScanResult, bool> IsNeverUpdatedComponentHandler;

			public static Func<ScanResult, bool> IsDriverOlderThanYearHandler;

			public static Func<ScanResult, bool> IsIgnoredDriverHandler;

			public static Func<ScanResult, bool> IsIgnoredComponentHandler;

			public static Func<ScanResult, bool> HasDriver2Handler;

			public static Func<ScanResult, bool> HasComponent2Handler;

			public static Func<ScanResult, bool> IsCheckedOutdatedDriver2Handler;

			public static Func<ScanResult, bool> IsCheckedOutdatedComponentHandler;

			public static Func<ScanResult, bool> IsCheckedOutdatedDriver3Handler;

			public static Func<ScanResult, bool> IsCheckedOutdatedComponent2Handler;

			public static Func<LanguageSettings, bool> IsCurrentLanguageHandler;

			public static Func<LanguageSettings, bool> IsRussianLanguageHandler;

			public static Func<LanguageSettings, bool> IsCurrentLanguage2Handler;

			/// <summary>
			/// Country and culture conversions use the Func shape that LINQ's Select takes.
			/// </summary>
			public static Func<CountrySettings, string> GetCountryNameHandler;

			public static Func<System.Globalization.CultureInfo, System.Globalization.RegionInfo> ToRegionInfoHandler;

			public static Func<string, string> ToLowerCaseHandler;

			public static Action ShutdownApplication4Handler;

			public static Action NoopHandler;

			/// <summary>
			/// Takes a cUpgrade and sets its path in place instead of returning a value.
			/// </summary>
			public static Action<cUpgrade> SetLocalSavePathHandler;

			[MethodImpl(MethodImplOptions.NoInlining)]
			static CachedLambdas()
			{
				Instance = new CachedLambdas();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public CachedLambdas()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ShowSplash()
			{
				cSplash.ShowSplashScreen();
			}

			/// <summary>
			/// Returns true only when the row has a driver item that is not ignored and is marked
			/// outdated. A row with no driver item gives false instead of a null error. Example:
			/// IsIgnored=false and IsOutdated=true gives true, while IsIgnored=true gives false
			/// whatever IsOutdated says.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsOutdatedDriver(ScanResult y)
			{
				if (y.DriverFoundItem != null && !y.DriverFoundItem.IsIgnored)
				{
					return y.DriverFoundItem.IsOutdated;
				}
				return false;
			}

			/// <summary>
			/// Applies the same rule as IsOutdatedDriver to the game component item instead of the
			/// driver item.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsOutdatedComponent(ScanResult y)
			{
				if (y.GameComponentFoundItem != null && !y.GameComponentFoundItem.IsIgnored)
				{
					return y.GameComponentFoundItem.IsOutdated;
				}
				return false;
			}

			/// <summary>
			/// Applies the same test as IsOutdatedDriver.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsOutdatedDriver2(ScanResult y)
			{
				if (y.DriverFoundItem != null && !y.DriverFoundItem.IsIgnored)
				{
					return y.DriverFoundItem.IsOutdated;
				}
				return false;
			}

			/// <summary>
			/// Wraps the item and its index in a u built from the two values.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal u<CleaningListDrivers, int> PairWithIndex(CleaningListDrivers Item, int Index)
			{
				return new u<CleaningListDrivers, int>(Item, Index);
			}

			/// <summary>
			/// Whitespace-only strings count as blank: "   " trims to "" and gives true. Trim is
			/// called on x first, so x must not be null.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsBlank(string x)
			{
				return string.IsNullOrEmpty(x.Trim());
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsBlank2(string x)
			{
				return string.IsNullOrEmpty(x.Trim());
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsBlank3(string x)
			{
				return string.IsNullOrEmpty(x.Trim());
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsBlank4(string x)
			{
				return string.IsNullOrEmpty(x.Trim());
			}

			/// <summary>
			/// Runs a case-insensitive substring test against the detected OS name, with both sides
			/// lower-cased using the current culture. Example: with an OS text of "Windows 10 Pro",
			/// x = "WINDOWS 10" gives true. An empty x always matches.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool MatchesOperatingSystem(string x)
			{
				return GlobalObjects.oHardwareDetails.OS.ToLower().Contains(x.ToLower());
			}

			/// <summary>
			/// Returns true for any driver item that is not ignored, whether or not it is outdated.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsActiveDriver(ScanResult x)
			{
				if (x.DriverFoundItem != null)
				{
					return !x.DriverFoundItem.IsIgnored;
				}
				return false;
			}

			/// <summary>
			/// All three conditions must hold before IsOutdated is consulted: a driver item is
			/// present, the user has checked it, and it is not ignored. An unchecked outdated
			/// driver gives false.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsCheckedOutdatedDriver(ScanResult x)
			{
				if (x.DriverFoundItem != null && x.DriverFoundItem.IsOutdateItemChecked && !x.DriverFoundItem.IsIgnored)
				{
					return x.DriverFoundItem.IsOutdated;
				}
				return false;
			}

			/// <summary>
			/// Goes through App.oMainWindowReference rather than Application.Current.MainWindow,
			/// unlike the blur helpers above.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void MinimizeMainWindow()
			{
				App.oMainWindowReference.WindowState = WindowState.Minimized;
			}

			/// <summary>
			/// Application.Shutdown ends the WPF application. This and the three other shutdown
			/// methods have the same body.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ShutdownApplication()
			{
				System.Windows.Application.Current.Shutdown();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ShutdownApplication2()
			{
				System.Windows.Application.Current.Shutdown();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ShutdownApplication3()
			{
				System.Windows.Application.Current.Shutdown();
			}

			/// <summary>
			/// Only a Cleaned value of exactly 0 counts as not cleaned; any other value, including
			/// a negative one, counts as cleaned.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsNotCleaned(ScanResult x)
			{
				return x.Cleaned == 0;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsOutdatedDriver3(ScanResult x)
			{
				if (x.DriverFoundItem != null && !x.DriverFoundItem.IsIgnored)
				{
					return x.DriverFoundItem.IsOutdated;
				}
				return false;
			}

			/// <summary>
			/// Only checks for presence; ignored and up-to-date drivers still count.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool HasDriver(ScanResult x)
			{
				return x.DriverFoundItem != null;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool HasComponent(ScanResult x)
			{
				return x.GameComponentFoundItem != null;
			}

			/// <summary>
			/// Needs a driver that is present, not ignored, has an empty ExcludedMd5, and is
			/// outdated. LastUpdateDate must also equal DateTime.MinValue, the default DateTime
			/// value. A driver with any real update date gives false.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsNeverUpdatedDriver(ScanResult x)
			{
				if (x.DriverFoundItem != null && !x.DriverFoundItem.IsIgnored && string.IsNullOrEmpty(x.DriverFoundItem.ExcludedMd5))
				{
					return x.DriverFoundItem.IsOutdated && x.DriverFoundItem.LastUpdateDate == DateTime.MinValue;
				}
				return false;
			}

			/// <summary>
			/// Applies the IsNeverUpdatedDriver rule to the game component item.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsNeverUpdatedComponent(ScanResult x)
			{
				if (x.GameComponentFoundItem != null && !x.GameComponentFoundItem.IsIgnored && string.IsNullOrEmpty(x.GameComponentFoundItem.ExcludedMd5))
				{
					return x.GameComponentFoundItem.IsOutdated && x.GameComponentFoundItem.LastUpdateDate == DateTime.MinValue;
				}
				return false;
			}

			/// <summary>
			/// Measures the gap between the available and installed dates, not the age relative to
			/// today. The comparison is strict: a 400-day gap gives true, while exactly 365.0 days
			/// gives false. Ignored or up-to-date drivers always give false.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsDriverOlderThanYear(ScanResult x)
			{
				if (x.DriverFoundItem != null && !x.DriverFoundItem.IsIgnored && x.DriverFoundItem.IsOutdated)
				{
					return (x.DriverFoundItem.AvailableDate - x.DriverFoundItem.InstalledDate).TotalDays > 365.0;
				}
				return false;
			}

			/// <summary>
			/// A missing driver item counts as not ignored.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsIgnoredDriver(ScanResult x)
			{
				if (x.DriverFoundItem != null)
				{
					return x.DriverFoundItem.IsIgnored;
				}
				return false;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsIgnoredComponent(ScanResult x)
			{
				if (x.GameComponentFoundItem != null)
				{
					return x.GameComponentFoundItem.IsIgnored;
				}
				return false;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool HasDriver2(ScanResult x)
			{
				return x.DriverFoundItem != null;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool HasComponent2(ScanResult x)
			{
				return x.GameComponentFoundItem != null;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsCheckedOutdatedDriver2(ScanResult x)
			{
				if (x.DriverFoundItem != null && x.DriverFoundItem.IsOutdateItemChecked && !x.DriverFoundItem.IsIgnored)
				{
					return x.DriverFoundItem.IsOutdated;
				}
				return false;
			}

			/// <summary>
			/// Components use their own IsOutdateItemComponentChecked flag, not the driver's
			/// IsOutdateItemChecked.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsCheckedOutdatedComponent(ScanResult x)
			{
				if (x.GameComponentFoundItem != null && x.GameComponentFoundItem.IsOutdateItemComponentChecked && !x.GameComponentFoundItem.IsIgnored)
				{
					return x.GameComponentFoundItem.IsOutdated;
				}
				return false;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsCheckedOutdatedDriver3(ScanResult x)
			{
				if (x.DriverFoundItem != null && x.DriverFoundItem.IsOutdateItemChecked && !x.DriverFoundItem.IsIgnored)
				{
					return x.DriverFoundItem.IsOutdated;
				}
				return false;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsCheckedOutdatedComponent2(ScanResult x)
			{
				if (x.GameComponentFoundItem != null && x.GameComponentFoundItem.IsOutdateItemComponentChecked && !x.GameComponentFoundItem.IsIgnored)
				{
					return x.GameComponentFoundItem.IsOutdated;
				}
				return false;
			}

			/// <summary>
			/// Uses case-sensitive ordinal string equality against the language abbreviation stored
			/// in the general settings.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsCurrentLanguage(LanguageSettings x)
			{
				return x.ShortNameAbv == GlobalObjects.GENERAL_SETTINGS.LangAbv;
			}

			/// <summary>
			/// Matches only the exact "ru-RU" code; "ru" or "RU-ru" do not match.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsRussianLanguage(LanguageSettings x)
			{
				return x.ShortNameAbv == "ru-RU";
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool IsCurrentLanguage2(LanguageSettings X)
			{
				return X.ShortNameAbv == GlobalObjects.GENERAL_SETTINGS.LangAbv;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal string GetCountryName(CountrySettings X)
			{
				return X.sCountryName;
			}

			/// <summary>
			/// Builds the RegionInfo from the culture's LCID. The RegionInfo(int) constructor
			/// throws ArgumentException for a neutral culture, which has no region.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal System.Globalization.RegionInfo ToRegionInfo(System.Globalization.CultureInfo x)
			{
				return new System.Globalization.RegionInfo(x.LCID);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal string ToLowerCase(string x)
			{
				return x.ToLower();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ShutdownApplication4()
			{
				System.Windows.Application.Current.Shutdown();
			}

			/// <summary>
			/// Gives callers a valid Action that does nothing, for places that require a delegate.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void Noop()
			{
			}

			/// <summary>
			/// Path.Combine joins the offline save folder with the item's Key. Example: a folder of
			/// C:\Data and a Key of a.bin give C:\Data\a.bin. If Key is itself a rooted path,
			/// Path.Combine returns Key alone.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void SetLocalSavePath(cUpgrade x)
			{
				x.LocalSavePath = Path.Combine(GlobalObjects.GetOffSavePath(), x.Key);
			}
		}

		/// <summary>
		/// Copies the scanner's restore results into a holder object, then runs its handler through
		/// cUIThread with the application dispatcher. The view model updates then happen through
		/// that dispatcher rather than directly in the event handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void oDriverScanner_RestoreComplete(int count, bool bRestartReq, int failedcount)
		{
			RestoreCompletedClosure oClosure = new RestoreCompletedClosure { owner = this, count = count, bRestartReq = bRestartReq, failedcount = failedcount };
			cUIThread.UIThread(Application.Current.Dispatcher, oClosure.OnRestoreCompleted);
		}

		/// <summary>
		/// Only count, bkpFailCount, backupSuccess and bAbort are copied into the holder object for
		/// the dispatched handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void oDriverScanner_BackupComplete(int count, string BackupDate, int bkpFailCount, int backupSuccess, bool bAbort)
		{
			BackupCompletedClosure oClosure = new BackupCompletedClosure { owner = this, count = count, bkpFailCount = bkpFailCount, backupSuccess = backupSuccess, bAbort = bAbort };
			cUIThread.UIThread(Application.Current.Dispatcher, oClosure.OnBackupCompleted);
		}

		/// <summary>
		/// Carries the restore results and the owning view model from the event handler to the
		/// dispatched callback.
		/// </summary>
		private sealed class RestoreCompletedClosure
		{
			public MainWindowViewModel owner;

			public int count;

			public bool bRestartReq;

			public int failedcount;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public RestoreCompletedClosure()
			{
			}

			/// <summary>
			/// Clears the global busy flag before updating any screens. Both the restore view
			/// model's status and the owner's combined status are set to RestoreCompleted, so the
			/// two report the same stage.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void OnRestoreCompleted()
			{
				GlobalObjects.APP_BUSY = false;
				owner.oRestoreViewModel.SetRestoreCompleteStatus(count, bRestartReq, failedcount);
				owner.IsVisibleBackButton = true;
				owner.oRestoreViewModel.eRestoreStatus = cUIEnum.eRescueWizardOperation.RestoreCompleted;
				owner.eBackupRestoreStatus = cUIEnum.eRescueWizardOperation.RestoreCompleted;
			}
		}

		/// <summary>
		/// Carries the backup results and the owning view model from the event handler to the
		/// dispatched callback.
		/// </summary>
		private sealed class BackupCompletedClosure
		{
			public bool bAbort;

			public MainWindowViewModel owner;

			public int count;

			public int backupSuccess;

			public int bkpFailCount;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public BackupCompletedClosure()
			{
			}

			/// <summary>
			/// In both branches the second and third arguments add up to count. After an abort,
			/// backupSuccess is the second figure and the rest is the third: with count 10 and
			/// backupSuccess 4, it passes 10, 4, 6. Otherwise the reported failures are subtracted:
			/// with count 10 and bkpFailCount 2, it passes 10, 8, 2.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void OnBackupCompleted()
			{
				GlobalObjects.APP_BUSY = false;
				if (bAbort)
				{
					owner.oBackupHomeViewModel.SetBackupcompleteStatus(count, backupSuccess, count - backupSuccess);
				}
				else
				{
					owner.oBackupHomeViewModel.SetBackupcompleteStatus(count, count - bkpFailCount, bkpFailCount);
				}
				// Runs after either branch: shows the back button and sets both backup statuses to
				// BackupCompleted.
				owner.IsVisibleBackButton = true;
				owner.oBackupHomeViewModel.eBackupStatus = cUIEnum.eRescueWizardOperation.BackupCompleted;
				owner.eBackupRestoreStatus = cUIEnum.eRescueWizardOperation.BackupCompleted;
			}
		}

		private sealed partial class InstallIdsClosure
		{
			/// <summary>
			/// Integer driver ids, kept in a list separate from installComponentsIds.
			/// </summary>
			public List<int> installDriverIds;

			public List<int> installComponentsIds;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public InstallIdsClosure()
			{
			}
		}
	}
}
