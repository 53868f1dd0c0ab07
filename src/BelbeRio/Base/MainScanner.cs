using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BelbeRio.DriverLib;
using static BelbeRio.Base.cEnumsAll;

namespace BelbeRio.Base
{
	/// <summary>
	/// The scan and clean engine the UI drives: runs the driver/component scan of oDriverScanner on a background
	/// worker, keeps what it finds in Data, and installs the chosen updates (FixAllIssues).
	/// </summary>
	public class MainScanner
	{
		#region Delegates and Events

		public delegate void MainScanInitiatedDelegate();
		public delegate void ProcessChangeDelegate();
		public delegate void ProcessCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e);
		public delegate void StatusChangeDelegate(eSubTypes oCat);
		public delegate void ScanCountDelegate(int count);
		public delegate void ScanCompleteDelegate();
		public delegate void delInitCleanErrors(int nTotalItemCount);
		public delegate void delCompleteCleanErrors(bool RebootRequired);

		public event MainScanInitiatedDelegate MainScanInitiated;
		public event ProcessChangeDelegate ProcessChange;
		public event ProcessCompletedEventHandler ProcessCompleted;
		public event StatusChangeDelegate StatusChange;
		public event ScanCountDelegate ScanCount;
		public event ScanCompleteDelegate ScanComplete;
		public event delInitCleanErrors StartClean;
		public event delCompleteCleanErrors CompleteCleanAll;

		#endregion

		#region Variables and Properties

		/// <summary>
		/// Data is appended from scanner callbacks under lock (Data); readers enumerating it during
		/// a scan share that list.
		/// </summary>
		public DriverClassLibrary oDriverScanner;
		public List<ScanResult> Data;
		public List<Scan_Type_Results> LsCatagory_Relations;

		/// <summary>1 once the user stopped the scan.</summary>
		public int Stop;
		/// <summary>true once the user stopped the cleaning (install).</summary>
		public bool StopClean;

		private BackgroundWorker bgScanner;
		private BackgroundWorker bgCleaner;
		private eSubTypes eCurrentSubType;
		private int nLastTotalCount;
		private bool bRebootRequired;

		#endregion

		#region Constructor

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MainScanner()
		{
			Data = new List<ScanResult>();
			LsCatagory_Relations = new List<Scan_Type_Results>
			{
				new Scan_Type_Results { SuperCatagory = eSuperSections.DriverUpdater, SubCatagory = eSubTypes.Driver_Updater },
				new Scan_Type_Results { SuperCatagory = eSuperSections.Game_Components, SubCatagory = eSubTypes.Game_Components }
			};
			oDriverScanner = new DriverClassLibrary();
			oDriverScanner.OutdatedDriverItemFound += new DriverClassLibrary.delItemFound(oDriverScanner_ItemFound);
			oDriverScanner.GameComponentItemFound += new DriverClassLibrary.delItemFound(oDriverScanner_ItemFound);
			oDriverScanner.DriverScanProgress += new DriverClassLibrary.ScanProgressDelegate(oDriverScanner_DriverScanProgress);
			oDriverScanner.DriverInstallComplete += new DriverClassLibrary.InstallCompleteDelegate(oDriverScanner_DriverInstallComplete);
		}

		#endregion

		#region Scan

		/// <summary>
		/// Reset at the start of each scan. The -1 makes the first progress report always raise
		/// ScanCount, even for a total of 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void initVars()
		{
			Stop = 0;
			StopClean = false;
			bRebootRequired = false;
			nLastTotalCount = -1;
			eCurrentSubType = eSubTypes.None;
		}

		/// <summary>
		/// Starts the scan on a background worker; Data is filled from the scanner's item-found events.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AsyncScan()
		{
			try
			{
				// A second call during a scan is ignored, so Data is never cleared under a running
				// worker.
				if (bgScanner != null && bgScanner.IsBusy)
					return;
				initVars();
				Data.Clear();
				// Cleared so a scanner left paused earlier does not begin the new scan paused.
				oDriverScanner.Pause = false;
				if (MainScanInitiated != null)
					MainScanInitiated();

				// A new worker is created per scan; handlers stay attached to the earlier worker,
				// not this one.
				bgScanner = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
				bgScanner.DoWork += new DoWorkEventHandler(bgScanner_DoWork);
				bgScanner.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgScanner_RunWorkerCompleted);
				bgScanner.RunWorkerAsync();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("MainScanner.AsyncScan", ex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void bgScanner_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker oWorker = sender as BackgroundWorker;
			// The scanner gets the worker so it can poll CancellationPending. Setting e.Cancel
			// afterwards makes e.Cancelled true in the completion handler.
			oDriverScanner.ScanDrivers(ref oWorker);
			if (oWorker.CancellationPending)
				e.Cancel = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void bgScanner_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				// Both completion events fire after an error or a cancel too; handlers must
				// inspect e.
				if (e.Error != null)
					GlobalObjects.AppLogger.LogException("MainScanner scan", e.Error);
				if (ProcessCompleted != null)
					ProcessCompleted(sender, e);
				if (ScanComplete != null)
					ScanComplete();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("MainScanner.ScanCompleted", ex);
			}
		}

		/// <summary>
		/// Called from the scanning thread. Duplicates are matched with == on the found item, and
		/// results carrying neither item are always added.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void oDriverScanner_ItemFound(ScanResult oFoundItem)
		{
			if (oFoundItem == null)
				return;
			lock (Data)
			{
				if (!Data.Any(x => (oFoundItem.DriverFoundItem != null && x.DriverFoundItem == oFoundItem.DriverFoundItem)
								|| (oFoundItem.GameComponentFoundItem != null && x.GameComponentFoundItem == oFoundItem.GameComponentFoundItem)))
				{
					Data.Add(oFoundItem);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void oDriverScanner_DriverScanProgress(int CurDrvPos, int TotalCount, string DriverName, int Stage, bool bDriver)
		{
			try
			{
				// StatusChange fires only when the scan switches between drivers and components.
				eSubTypes eSubType = bDriver ? eSubTypes.Driver_Updater : eSubTypes.Game_Components;
				if (eSubType != eCurrentSubType)
				{
					eCurrentSubType = eSubType;
					if (StatusChange != null)
						StatusChange(eSubType);
				}
				// ScanCount fires only when the reported total changes.
				if (TotalCount != nLastTotalCount)
				{
					nLastTotalCount = TotalCount;
					if (ScanCount != null)
						ScanCount(TotalCount);
				}
				if (ProcessChange != null)
					ProcessChange();
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("MainScanner.ScanProgress", ex);
			}
		}

		/// <summary>
		/// Cancels a running scan.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CancelProcessAsync()
		{
			// Pause is cleared along with the cancel request so the cancel is not held behind a
			// pause.
			Stop = 1;
			oDriverScanner.Pause = false;
			if (bgScanner != null && bgScanner.IsBusy)
				bgScanner.CancelAsync();
		}

		#endregion

		#region Clean (install the chosen updates)

		/// <summary>
		/// Installs the checked outdated drivers and components of Data; runs on the caller's thread.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void FixAllIssues(eFreeCleanSection oSection)
		{
			try
			{
				// Only items still pending (Cleaned 0), outdated, not ignored and checked are
				// installed.
				List<int> lsDriverIds = Data.Where(x => x.Cleaned == 0 && x.DriverFoundItem != null && x.DriverFoundItem.IsOutdated
													 && !x.DriverFoundItem.IsIgnored && x.DriverFoundItem.IsOutdateItemChecked)
											.Select(x => x.DriverFoundItem.DriverId).ToList();
				List<int> lsComponentIds = Data.Where(x => x.Cleaned == 0 && x.GameComponentFoundItem != null && x.GameComponentFoundItem.IsOutdated
														&& !x.GameComponentFoundItem.IsIgnored && x.GameComponentFoundItem.IsOutdateItemComponentChecked)
											   .Select(x => x.GameComponentFoundItem.Id).ToList();
				// Raised even when the total is 0.
				if (StartClean != null)
					StartClean(lsDriverIds.Count + lsComponentIds.Count);

				oDriverScanner.StopInstall = false;
				// This worker is never started. It is handed to UpdateDrivers so that
				// StopCleaning's CancelAsync sets its CancellationPending.
				bgCleaner = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
				if (!StopClean && (lsDriverIds.Count > 0 || lsComponentIds.Count > 0))
					oDriverScanner.UpdateDrivers(IntPtr.Zero, lsDriverIds, lsComponentIds, ref bgCleaner);
			}
			catch (Exception ex)
			{
				GlobalObjects.AppLogger.LogException("MainScanner.FixAllIssues", ex);
			}
			finally
			{
				// Raised after any outcome: nothing chosen, stopped, or an exception.
				// bRebootRequired is false unless an install-complete event has set it since the
				// last scan.
				if (CompleteCleanAll != null)
					CompleteCleanAll(bRebootRequired);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void oDriverScanner_DriverInstallComplete(int UpdatedDrvCount, int TotaldriverCount, int DrvFailCount, bool bRestartRequire, bool aborted, bool bIsallInstFail, List<int> DriverIds, List<int> ComponentsIds)
		{
			// Only the restart flag is kept; the counts and ids are not used here.
			bRebootRequired = bRestartRequire;
		}

		/// <summary>
		/// Stops the install of the chosen updates.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void StopCleaning()
		{
			StopClean = true;
			oDriverScanner.StopInstall = true;
			oDriverScanner.PauseInstall = false;
			if (bgCleaner != null)
				bgCleaner.CancelAsync();
		}

		/// <summary>
		/// Takes an item that has been dealt with (updated) out of the pending results; the list itself is kept
		/// as it is, since callers enumerate Data while they remove.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RemoveData(ScanResult oItem)
		{
			if (oItem == null)
				return;
			// Cleaned = 1 keeps the item out of FixAllIssues' selection on later calls.
			oItem.Cleaned = 1;
			oItem.Check = false;
		}

		#endregion

		#region Categories

		[MethodImpl(MethodImplOptions.NoInlining)]
		public eSuperSections GetSuperCategoryfomSubCategory(eSubTypes oSubType)
		{
			// An unlisted subtype maps to None.
			Scan_Type_Results oRelation = LsCatagory_Relations.FirstOrDefault(x => x.SubCatagory == oSubType);
			return oRelation == null ? eSuperSections.None : oRelation.SuperCatagory;
		}

		#endregion
	}
}
