/*
 * Drives the scan result screen: SetErrorDetails reads the last scan settings and the main
 * window's scanner data, builds driver and game component rows into oScanResultModel, and wraps
 * them in collection views that ShowSearchResult filters. Commands then act on those rows: they
 * select them in bulk, ignore them, or export an XML log. They can also flag scanner entries and
 * ask the main window, through OnCallMainWindowEvent, to open the Cleaning screen. objResultset,
 * the main window view model captured inside SetErrorDetails, is shared by StartClean and the
 * ignore and update handlers, so SetErrorDetails must run before them. Most handlers catch and log
 * exceptions instead of propagating them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using BelbeRio.Base;
using BelbeRio.DriverLib;
using BelbeRio.Settings;
using BelbeRio.Utility;
using TALREVIK.Model.UC;
using TALREVIK.ViewModel.Dialogs;
using TALREVIK.ViewModel.Utils;
using TALREVIK.ViewModel.FRMS;
using System.Windows;
using System.Windows.Threading;

namespace TALREVIK.ViewModel.UC
{
    /// <summary>
    /// View model for the result screen. Screen changes are requested through the base class's
    /// OnCallMainWindowEvent, passing either a single screen or event enum or a list whose first
    /// element is the target screen.
    /// </summary>
    public class ScanResultViewModel : cBaseWindowModel
    {
        #region Constructor
        /// <summary>
        /// Only creates the empty model and sets the initial flags; the driver and component rows
        /// are filled later by SetErrorDetails.
        /// </summary>
        public ScanResultViewModel()
        {
            try
            {
                oScanResultModel = new ScanResultModel();
                // Chained assignment: both IsItemSelected and bIsImgShield start false, each
                // raising its own change notification.
                this.IsItemSelected = this.bIsImgShield = false;
                this.IsCursor = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:ScanResultViewModel():Method exception", ex);
            }
        }

        #endregion

        #region Implementation
        /// <summary>
        /// Each command getter builds a new DelegateCommand on every read. This getter and the next
        /// three pass no can-execute predicate, so those commands are always enabled.
        /// </summary>
        public ICommand StopCommand
        {
            get { return new DelegateCommand(StopClean); }
        }


        public ICommand FinishCommand
        {
            get
            {
                {
                    return new DelegateCommand(Finish);
                }
            }
        }

        /// <summary>
        /// Returns to the Overview screen without touching the selection state.
        /// </summary>
        public ICommand BackPage
        {
            get { return new DelegateCommand(BackForm); }
        }

        public ICommand StartCleanCommand
        {
            get { return new DelegateCommand(StartClean); }
        }

        /// <summary>
        /// Reads IsCheckAll rather than the command parameter, so it applies whatever value the
        /// bound property holds when the command runs.
        /// </summary>
        private void CheckAll(object oCommandParameter)
        {
            try
            {
                this.CheckUncheckDriverGridItems(IsCheckAll);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel ]:CheckAll():Method exception", ex);
            }
        }

        /// <summary>
        /// Re-scanning needs a network connection. When IsConnectionAvailable reports none, a
        /// message is shown and the screen stays on the results.
        /// </summary>
        private void StartScan(object oCommandParameter)
        {
            try
            {
                if (NativeWin32Calls.IsConnectionAvailable())
                {
                    base.OnCallMainWindowEvent(cEnumsAll.eMainScreen.Scan);
                }
                else
                {
                    cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(),
                        StringLoader.GetString("[[[Please make sure you have an active Internet Connection]]]"),
                        MessageDialogType.OK, null);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel ]:StartScan():Method exception", ex);
            }
        }

        /// <summary>
        /// Sets bIsItemSelected on every driver row and every component row to the same value and
        /// refreshes both views so the grids redraw the checkboxes. The caption of the select
        /// button is updated only when there is at least one driver row. For example, with 0
        /// drivers and 3 components, the components toggle but the caption keeps its previous text.
        /// SelectAllUnselectAllClick picks its direction from that caption.
        /// </summary>
        internal void CheckUncheckDriverGridItems(bool bCheck)
        {
            try
            {
                this.IsItemSelected = bCheck;
                if (this.oScanResultModel.DriverUpdaterResultDetail.Count > 0)
                {
                    // All with a lambda that always returns true is used as a loop here, so every
                    // element is visited; the returned bool is discarded.
                    this.oScanResultModel.DriverUpdaterResultDetail.All(x =>
                                                                            {
                                                                                x.bIsItemSelected = bCheck;
                                                                                return true;
                                                                            });
                    if (this.oScanResultModel.DriverUpdaterResultDetail != null)
                    {
                        // The view sits over a plain List, so Refresh is what makes the grid
                        // re-read the items after their selection flag changed.
                        this.oScanResultModel.DriverUpdateResultView.Refresh();
                    }

                    // The caption always names the opposite action: after checking everything it
                    // offers Select None, and after unchecking it offers Select All.
                    if (bCheck)
                    {
                        SelectUnselectAllText = StringLoader.GetString("[[[Select None]]]");
                    }
                    else
                    {
                        SelectUnselectAllText = StringLoader.GetString("[[[Select All]]]");
                    }
                }

                if (this.oScanResultModel.ComponentResultDetail.Count > 0)
                {
                    this.oScanResultModel.ComponentResultDetail.All(x =>
                                                                        {
                                                                            x.bIsItemSelected = bCheck;
                                                                            return true;
                                                                        });
                    if (this.oScanResultModel.ComponentResultView != null)
                    {
                        this.oScanResultModel.ComponentResultView.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:CheckUncheckDriverGridItems():Method exception", ex);
            }
        }

        /// <summary>
        /// Exports only the scanner entries whose subcategory maps to the DriverUpdater super
        /// section. If nothing matches, no save dialog appears and nothing is written.
        /// </summary>
        private void ExportLog(object oCommandParameter)
        {
            List<ScanResult> exportItems = null;
            try
            {
                // Each access re-reads the main window's DataContext and casts it to
                // MainWindowViewModel. A different DataContext type makes the cast throw, and the
                // catch logs it.
                var lstResults = ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext)
                                            .oMainScanner.Data;
                exportItems = new List<ScanResult>();
                exportItems.AddRange(lstResults.Where(x => ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext)
                                        .oMainScanner.GetSuperCategoryfomSubCategory(x.SubCategory)
                                  == eSuperSections.DriverUpdater));
                lstResults = null;

                if (exportItems.Count > 0)
                {
                    ExportLog(exportItems);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:ExportLog():Method exception", ex);
            }
            finally
            {
                exportItems = null;
            }
        }

        /// <summary>
        /// Asks the user for a target file and serializes the given list there as XML. A cancelled
        /// dialog writes nothing.
        /// </summary>
        private void ExportLog(List<ScanResult> lstScanResult)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog saveDialog = new System.Windows.Forms.SaveFileDialog();
                // Reset returns the dialog to its defaults before the properties below are
                // applied.
                saveDialog.Reset();
                saveDialog.Title = StringLoader.GetString("[[[Save your log file as]]]");
                saveDialog.Filter = "*.xml|*.xml";
                // The suggested name is the product description followed by
                // _In_Depth_Scan_Results; DefaultExt appends .xml when the user types a name
                // without an extension.
                saveDialog.FileName = string.Format("{0}_In_Depth_Scan_Results", GlobalObjects.GetProductNameDesc());
                saveDialog.DefaultExt = ".xml";
                saveDialog.OverwritePrompt = true;
                saveDialog.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // Serialization happens only when the dialog returns OK; any other result leaves
                // the disk untouched.
                if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    GlobalObjects.SERIALIZE_DATA.SerializeObjToXML<List<ScanResult>>(lstScanResult, saveDialog.FileName, true);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:ExportLog():Method exception", ex);
            }
        }

        /// <summary>
        /// Finish
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void Finish(object oCommandParameter)
        {
            try
            {
                // Hands the Finish event to the main window, which decides what screen follows.
                base.OnCallMainWindowEvent(cEventHandler.eScanResult.Finish);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel ]:Finish():Method exception", ex);
            }
        }

        /// <summary>
        /// BackForm
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void BackForm(object oCommandParameter)
        {
            // Unlike the other handlers, this one has no try/catch, so an exception from the event
            // call reaches the command invoker.
            base.OnCallMainWindowEvent(cEnumsAll.eMainScreen.Overview);
        }

        private void StopClean(object oCommandParameter)
        {
            try
            {
                // Forwards the Stop event of the result screen to the main window.
                base.OnCallMainWindowEvent(cEventHandler.eScanResult.Stop);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel ]:StopClean)():Method exception", ex);
            }
        }

        // Property Declaration
        public ICommand ScanResultTabItemCommand
        {
            get
            {
                return new DelegateCommand(ResultTabItemCommand, param => CanExecute);
            }
        }

        public ICommand CircleClickCommand
        {
            get
            {
                return new DelegateCommand(CircleClick, param => CanExecute);
            }
        }

        public ICommand MainTitleClickCommand
        {
            get
            {
                return new DelegateCommand(MainTitleClick, param => CanExecute);
            }
        }

        public ICommand ViewDriverDetailsCommand
        {
            get
            {
                return new DelegateCommand(ViewDriverDetails, Window => CanExecute);
            }
        }

        public ICommand ViewComponentDetailsCommand
        {
            get
            {
                return new DelegateCommand(ViewComponentDetails, Window => CanExecute);
            }
        }

        public ICommand AddDriverToIgnoreListCommand
        {
            get
            {
                return new DelegateCommand(AddDriverToIgnoreList, Window => CanExecute);
            }
        }

        public ICommand AddComponentToIgnoreListCommand
        {
            get
            {
                return new DelegateCommand(AddComponentToIgnoreList, Window => CanExecute);
            }
        }

        public ICommand SelectAllUnselectAllCommand
        {
            get
            {
                return new DelegateCommand(SelectAllUnselectAllClick, Window => CanExecute);
            }
        }

        public ICommand ExportLogCommand
        {
            get
            {
                return new DelegateCommand(ExportLog, Window => CanExecute);
            }
        }

        public ICommand CheckAllCommand
        {
            get
            {
                return new DelegateCommand(CheckAll, param => CanExecute);
            }
        }

        /// <summary>
        /// Like the first four commands, the re-scan command has no predicate; StartScan does its
        /// own connectivity check instead.
        /// </summary>
        public ICommand StartReScanCommand
        {
            get { return new DelegateCommand(StartScan); }
        }

        public ICommand UpdateDriverCommand
        {
            get
            {
                return new DelegateCommand(UpdateDriver, Window => CanExecute);
            }
        }

        public ICommand UpdateComponentCommand
        {
            get
            {
                return new DelegateCommand(UpdateComponent, Window => CanExecute);
            }
        }
        public ICommand BuyNowActivateCommand
        {
            get
            {
                return new DelegateCommand(BuyNowActivate, Window => CanExecute);
            }
        }        
        
        /// <summary>
        /// ResultTabItemCommand
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void ResultTabItemCommand(object oCommandParameter)
        {
            try
            {
                // Unboxes the parameter straight to int. A parameter of another type, such as a
                // string from markup, throws InvalidCastException, the catch logs it, and the tab
                // stays where it was.
                SelectedTab = (int)oCommandParameter;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel ]:ResultTabItemCommand():Method exception", ex);
            }
        }

        /// <summary>
        /// CircleClick
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void CircleClick(object oCommandParameter)
        {
            try
            {
                // Only eResultChildScreen parameters change the tab, and the enum value's number
                // becomes the tab index. Any other parameter is ignored without an error.
                if (oCommandParameter is cEventHandler.eResultChildScreen)
                {
                    SelectedTab = (int)oCommandParameter;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel ]:CircleClick():Method exception", ex);
            }
        }

        /// <summary>
        /// MainTitleClick
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void MainTitleClick(object oCommandParameter)
        {
            try
            {
                // Same rule as CircleClick: the title click switches tabs only for an
                // eResultChildScreen parameter.
                if (oCommandParameter is cEventHandler.eResultChildScreen)
                {
                    SelectedTab = (int)oCommandParameter;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel ]:MainTitleClick():Method exception", ex);
            }
        }

        /// <summary>
        /// StartClean
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void StartClean(object oCommandParameter)
        {
            // Starts fixing the selected rows. A registered copy flags the matching scanner
            // entries and asks for the Cleaning screen; an unregistered copy shows the activation
            // dialog instead.
            try
            {
                // The nag source is recorded only if none is set yet, so an earlier source such as
                // one set elsewhere is kept.
                if (GlobalObjects.oAppNagTracking == cEnumsAll.eAppNagTracking.None)
                {
                    GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_ResultWindow;
                }

                if (GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered)
                {
                    // The same list variable later collects component ids after the driver ids are
                    // used.
                    List<int> selectedDriversId;

                    if (oScanResultModel.DriverUpdaterResultDetail.Count > 0)
                    {
                        selectedDriversId = new List<int>();
                        // Collects DriverId from every checked driver row; All serves as a loop
                        // because the lambda always returns true.
                        this.oScanResultModel.DriverUpdaterResultDetail.Where(x => x.bIsItemSelected).All(x =>
                                                                                       {
                                                                                           selectedDriversId.Add(x.DriverId);
                                                                                           return true;
                                                                                       });

                        if (selectedDriversId.Count > 0)
                        {
                            // For each selected id, scans every outdated, non-ignored driver entry
                            // in the scanner data and sets IsOutdateItemChecked on the ones with
                            // that id. For example, with ids 3 and 7 and outdated entries for
                            // drivers 3, 5 and 7, entries 3 and 7 get the flag and 5 is left as it
                            // was. Flags are only set here, never cleared.
                            selectedDriversId.ForEach(x =>
                                                      this.objResultset.oMainScanner.Data.Where(y => y.DriverFoundItem != null
                                                                                                    &&
                                                                                                    !y.DriverFoundItem.IsIgnored &&
                                                                                                    y.DriverFoundItem.IsOutdated)
                                                          .All(y =>
                                                                   {
                                                                       if (y.DriverFoundItem.DriverId == x)
                                                                       {
                                                                           y.DriverFoundItem.IsOutdateItemChecked = true;
                                                                       }
                                                                       return true;
                                                                   }));
                        }
                        else
                        {
                            // No driver is checked. The message is shown, and the method goes on
                            // only if at least one component row is checked; otherwise it returns
                            // before any screen change.
                            cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("[[[Please make sure you have selected atleast one driver to start scan..]]]"), MessageDialogType.OK, null);
                            if (!oScanResultModel.ComponentResultDetail.Any(x => x.bIsItemSelected))
                                return;
                        }
                    }

                    if (oScanResultModel.ComponentResultDetail.Count > 0)
                    {
                        selectedDriversId = new List<int>();
                        this.oScanResultModel.ComponentResultDetail.Where(x => x.bIsItemSelected).All(x =>
                                                                                       {
                                                                                           selectedDriversId.Add(x.Id);
                                                                                           return true;
                                                                                       });
                        if (selectedDriversId.Count > 0)
                        {
                            // Same pass as for drivers: GameComponentFoundItem entries that are
                            // outdated, not ignored and whose Id is among the checked ones get
                            // IsOutdateItemComponentChecked set.
                            selectedDriversId.ForEach(x =>
                                                      this.objResultset.oMainScanner.Data.Where(y => y.GameComponentFoundItem != null
                                                                                                    &&
                                                                                                    !y.GameComponentFoundItem.IsIgnored &&
                                                                                                    y.GameComponentFoundItem.IsOutdated)
                                                          .All(y =>
                                                                   {
                                                                       if (y.GameComponentFoundItem.Id == x)
                                                                       {
                                                                           y.GameComponentFoundItem.IsOutdateItemComponentChecked = true;
                                                                       }
                                                                       return true;
                                                                   }));
                        }
                    }

                    // The payload list carries the target screen first and the super section
                    // second; the main window reads both to open the Cleaning screen.
                    eSuperSections oScreenToLoad = eSuperSections.DriverUpdater;
                    var oData = new List<object> { cEnumsAll.eMainScreen.Cleaning, oScreenToLoad };
                    base.OnCallMainWindowEvent(oData);
                }
                else
                {
                    cDialogNotifier.ShowBlurDialog(eNotifierDialogName.ActivateNowCustom, true);
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel ]:StartClean():Method exception", ex);
            }
        }

        /// <summary>
        /// Select All Check boxes all mentioned in the gird 
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void SelectAllUnselectAllClick(object oCommandParameter)
        {
            // Uses the current caption as the state: if it equals the localized Select All text,
            // everything is checked and IsCheckAll becomes true; any other caption unchecks
            // everything. CheckUncheckDriverGridItems then flips the caption for the next click.
            try
            {
                if (string.Compare(this.SelectUnselectAllText, StringLoader.GetString("[[[Select All]]]")) == 0)
                {
                    this.CheckUncheckDriverGridItems(true);
                    this.IsCheckAll = true;
                }
                else
                {
                    this.CheckUncheckDriverGridItems(false);
                    this.IsCheckAll = false;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel ]:SelectAllUnselectAllClick():Method exception", ex);
            }
        }

        /// <summary>
        /// Adding  Driver To Ignore List
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void AddDriverToIgnoreList(object oCommandParameter)
        {
            // Marks one driver as ignored in both the driver scanner's list and the scanner result
            // data, saves, and rebuilds the rows.
            try
            {
                // The parameter must be a ResultDriverItemModel. Any other type throws
                // InvalidCastException, the catch logs it, and nothing is changed.
                int driverId = ((ScanResultModel.ResultDriverItemModel)oCommandParameter).DriverId;
                DriverInformation objdriverInformation = ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.DriverList.FirstOrDefault(x => x.DriverId == driverId);
                // The scanner's DriverList is updated and saved only if the driver exists there
                // and is not ignored yet, so repeating the command does not save twice.
                if (objdriverInformation != null
                    && !objdriverInformation.IsIgnored)
                {
                    objdriverInformation.IsIgnored = true;
                    ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.SaveDriverList();
                    ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.UpdateScanStausAfterAddToIgnoreList();
                }

                // FirstOrDefault picks the first result entry for this driver id. The ForEach
                // below compares by reference, so only that one entry is flagged, even if several
                // entries share the id.
                ScanResult objScanResult = objResultset.oMainScanner.Data.FirstOrDefault(x => x.DriverFoundItem != null
                                                                                              &&
                                                                                              x.DriverFoundItem.DriverId ==
                                                                                              driverId);
                if (objScanResult != null)
                {
                    this.objResultset.oMainScanner.Data.ForEach(x =>
                                                                {
                                                                    if (x == objScanResult)
                                                                    {
                                                                        x.DriverFoundItem.IsIgnored = true;
                                                                    }
                                                                });
                }

                // Persists the results and then rebuilds the rows. SetErrorDetails skips ignored
                // drivers, so the row just ignored drops out of the grid. Passing false avoids the
                // rebuild checking every row.
                this.objResultset.SaveLastScanResults(true, false);
                this.SetErrorDetails(cEventHandler.eResultChildScreen.Overview, false);

                // The previous bulk state is re-applied to the rebuilt rows. SetErrorDetails
                // resets the caption to Select All, and this call sets the caption back to match
                // IsCheckAll when driver rows remain.
                bool bRefresh = IsCheckAll ? true : false;
                this.ScanResultExpander = cUIEnum.eExpanderState.Collapsed;
                this.CheckUncheckDriverGridItems(bRefresh);
                ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).CreateCustomIcon(false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:AddDriverToIgnoreList():Method exception", ex);
            }
        }

        /// <summary>
        /// Adding Component To Ignore List
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void AddComponentToIgnoreList(object oCommandParameter)
        {
            // Component counterpart of AddDriverToIgnoreList: it updates and saves the scanner's
            // ComponentList, flags the first matching result entry, saves and rebuilds. Unlike the
            // driver path, it leaves the expander state to the rebuild.
            try
            {
                // The parameter must be a ResultComponentItemModel; another type throws and the
                // catch logs it.
                int compid = ((ScanResultModel.ResultComponentItemModel)oCommandParameter).Id;
                ComponentInformation objdriverInformation = ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.ComponentList.FirstOrDefault(x => x.Id == compid);
                if (objdriverInformation != null
                    && !objdriverInformation.IsIgnored)
                {
                    objdriverInformation.IsIgnored = true;
                    ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.SaveComponentList();
                    ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).oMainScanner.oDriverScanner.UpdateComponentScanStausAfterAddToIgnoreList();
                }

                ScanResult objScanResult = objResultset.oMainScanner.Data.FirstOrDefault(x => x.GameComponentFoundItem != null && x.GameComponentFoundItem.Id == compid);
                if (objScanResult != null)
                {
                    this.objResultset.oMainScanner.Data.ForEach(x =>
                                                                {
                                                                    if (x == objScanResult)
                                                                    {
                                                                        x.GameComponentFoundItem.IsIgnored = true;
                                                                    }
                                                                });
                }

                this.objResultset.SaveLastScanResults(true, false);
                this.SetErrorDetails(cEventHandler.eResultChildScreen.Overview, false);
                bool bRefresh = IsCheckAll ? true : false;
                this.CheckUncheckDriverGridItems(bRefresh);
                ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).CreateCustomIcon(false);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:AddComponentToIgnoreList():Method exception", ex);
            }
        }

        /// <summary>
        /// ViewDriverDetails
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void ViewDriverDetails(object oCommandParameter)
        {
            try
            {
                // The command parameter, normally the clicked row, is handed unchanged to the
                // driver detail popup.
                cDialogNotifier.ShowBlurDialog(eNotifierDialogName.DriverDetailPopup, true, oCommandParameter);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:AddDriverToIgnoreList():Method exception", ex);
            }
        }

        /// <summary>
        /// ViewComponentDetails
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void ViewComponentDetails(object oCommandParameter)
        {
            try
            {
                // Same as ViewDriverDetails but opens the component detail popup.
                cDialogNotifier.ShowBlurDialog(eNotifierDialogName.ComponentDetailPopup, true, oCommandParameter);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]: ViewComponentDetails():Method exception", ex);
            }
        }

        /// <summary>
        /// UpdateDriver
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void UpdateDriver(object oCommandParameter)
        {
            // Installs a single driver row. A null parameter does nothing. An unregistered copy
            // opens the single driver popup with the row and stops there.
            try
            {
                if (oCommandParameter != null)
                {
                    if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered)
                    {
                        cDialogNotifier.ShowBlurDialog(eNotifierDialogName.SingleDrvDetailPopup, true, oCommandParameter);
                        return;
                    }
                    ScanResultModel.ResultDriverItemModel oItem = oCommandParameter as ScanResultModel.ResultDriverItemModel;
                    // The clicked row must also be checked. An unchecked row only produces the
                    // selection message.
                    if (oItem != null && oItem.bIsItemSelected)
                    {
                        int selectedDriverId = oItem.DriverId;
                        List<int> selectedDriversId = new List<int>();
                        selectedDriversId.Add(selectedDriverId);

                        objResultset.oMainScanner.Data.Where(x =>
                                                             x.DriverFoundItem != null && !x.DriverFoundItem.IsIgnored && x.DriverFoundItem.IsOutdated)
                            .All(y =>
                                     {
                                         // The id list holds one element, so All is true exactly
                                         // when the entry's DriverId equals the clicked row's id.
                                         // For example, with a clicked id of 4, the entry for
                                         // driver 4 is flagged and driver 9 is not. Flags set
                                         // earlier on other entries are not cleared.
                                         if (selectedDriversId.All(
                                             x => x == y.DriverFoundItem.DriverId))
                                         {
                                             y.DriverFoundItem.IsOutdateItemChecked = true;
                                         }
                                         return true;
                                     });
                        
                        // PartialInstall, not a super section, is the second payload element here,
                        // unlike in StartClean.
                        var oData = new List<object> {cEnumsAll.eMainScreen.Cleaning, eDriverInstallationType.PartialInstall};
                        base.OnCallMainWindowEvent(oData);
                    }
                    else
                    {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("[[[Please make sure you have selected atleast one driver to start scan..]]]"), MessageDialogType.OK, null);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:UpdateDriver():Method exception", ex);
            }
        }

        /// <summary>
        /// UpdateComponent
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void UpdateComponent(object oCommandParameter)
        {
            // Installs a single component row. A null parameter does nothing, and an unregistered
            // copy opens the single component popup.
            try
            {
                if (oCommandParameter != null)
                {
                    if (GlobalObjects.LicManager.regDetails.RegStatus != eRegStats.Registered)
                    {
                        cDialogNotifier.ShowBlurDialog(eNotifierDialogName.SingleCmponentDetailPopup, true, oCommandParameter);
                        return;
                    }
                    // Runs before the selection check, so it happens even when the row is not
                    // checked. Every outdated, non-ignored driver entry has its check flag
                    // cleared. An entry that was checked also gets IsOutdated set to false. For
                    // example, drivers A (checked) and B (unchecked) end with A no longer outdated
                    // and neither checked, so no driver entry stays flagged.
                    this.objResultset.oMainScanner.Data.Where(x => x.DriverFoundItem != null && !x.DriverFoundItem.IsIgnored && x.DriverFoundItem.IsOutdated).All(y =>
                    {
                        if (y.DriverFoundItem.IsOutdateItemChecked)
                        {
                            y.DriverFoundItem.IsOutdated = false;
                        }
                        y.DriverFoundItem.IsOutdateItemChecked = false;
                        return true;
                    });
                    ScanResultModel.ResultComponentItemModel oItem = oCommandParameter as ScanResultModel.ResultComponentItemModel;
                    if (oItem != null && oItem.bIsItemSelected)
                    {
                        int selectedComponentId = oItem.Id;

                        List<int> selectedComponentsId = new List<int>();
                        selectedComponentsId.Add(selectedComponentId);

                        this.objResultset.oMainScanner.Data.Where(x => x.GameComponentFoundItem != null && !x.GameComponentFoundItem.IsIgnored && x.GameComponentFoundItem.IsOutdated).All(y =>
                        {
                            // As in UpdateDriver, the one-element list makes All an equality test
                            // against the clicked component's Id.
                            if (selectedComponentsId.All(
                                x => x == y.GameComponentFoundItem.Id))
                            {
                                y.GameComponentFoundItem.IsOutdateItemComponentChecked = true;
                            }
                            return true;
                        });
                        
                        var oData = new List<object> { cEnumsAll.eMainScreen.Cleaning, eDriverInstallationType.PartialInstall };
                        base.OnCallMainWindowEvent(oData);
                    }
                    else
                    {
                        cDialogNotifier.ShowDialog(GlobalObjects.GetProductNameDesc(), StringLoader.GetString("[[[Please make sure you have selected atleast one driver to start scan..]]]"), MessageDialogType.OK, null);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:UpdateComponent():Method exception", ex);
            }
        }

        /// <summary>
        /// SetErrorDetails
        /// </summary>
        /// <param name="oScreenToLoad"></param>
        /// <param name="bRefresh"></param>
        public void SetErrorDetails(cEventHandler.eResultChildScreen oScreenToLoad = cEventHandler.eResultChildScreen.Overview, bool bRefresh = true)
        {
            // Rebuilds the whole result screen from the last scan settings and the main window's
            // scanner data. It first calls SetStatusScreen(), then fills the headings, rows and
            // views inside a UI-thread action, then calls SetStatusScreen(bRefresh). With the
            // default bRefresh of true, every row ends up checked.
            try
            {
                cLastScanSettings oLastScanSettings;

                oLastScanSettings = null;
                oLastScanSettings = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                SetStatusScreen();

                SelectUnselectAllText = StringLoader.GetString("[[[Select All]]]");
                // Registered copies always get the Fix Selected caption. Unregistered copies get
                // Activate Now when IsHideNONCompliantGUI returns true, and Fix Selected
                // otherwise.
                strActionbuttonText = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? StringLoader.GetString("[[[Fix Selected ⇒]]]") : StringLoader.GetString(GlobalObjects.IsHideNONCompliantGUI() ? "[[[Activate Now ⇒]]]" : "[[[Fix Selected ⇒]]]");
                bIsRegisteredVersion = GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? true : false;
                bIsCompliantVersion = GlobalObjects.IsHideNONCompliantGUI();
                cUIThread.UIThread(Application.Current.Dispatcher,
                                   () =>
                                        {
                                            // Headings come from the stored counts, not from the
                                            // rows built below. A count of 1 picks the singular
                                            // text, any larger count the plural, and 0 the
                                            // up-to-date message. For example, a
                                            // TotalOutdatedCount of 3 gives the plural heading
                                            // with 3 inserted.
                                            if (oScanResultModel.LastScanDetails.TotalOutdatedCount > 0)
                                            {
                                                if(oScanResultModel.LastScanDetails.TotalOutdatedCount == 1)
                                                {
                                                    ScanResultHeading = string.Format(StringLoader.GetString("[[[You have {0} outdated driver and game component.]]]"), oScanResultModel.LastScanDetails.TotalOutdatedCount);
                                                }
                                                else
                                                {
                                                    ScanResultHeading = string.Format(StringLoader.GetString("[[[You have {0} outdated drivers and game components.]]]"), oScanResultModel.LastScanDetails.TotalOutdatedCount);
                                                }
                                                if (oScanResultModel.LastScanDetails.DriverOutdatedCount == 1)
                                                {
                                                    DriverResultHeading = string.Format(StringLoader.GetString("[[[Driver Found : {0}]]]"), oScanResultModel.LastScanDetails.DriverOutdatedCount);
                                                }
                                                else
                                                {
                                                    DriverResultHeading = string.Format(StringLoader.GetString("[[[Drivers Found : {0}]]]"), oScanResultModel.LastScanDetails.DriverOutdatedCount);
                                                }
                                                if (oScanResultModel.LastScanDetails.GameOutdatedCount == 1)
                                                {
                                                    ComponentResultHeading = string.Format(StringLoader.GetString("[[[Game Component Found : {0}]]]"), oScanResultModel.LastScanDetails.GameOutdatedCount);
                                                }
                                                else
                                                {
                                                    ComponentResultHeading = string.Format(StringLoader.GetString("[[[Game Components Found : {0}]]]"), oScanResultModel.LastScanDetails.GameOutdatedCount);
                                                }
                                            }
                                            else
                                            {
                                                ScanResultHeading = StringLoader.GetString("[[[Your system is up to date. Your system is running the latest drivers and game components.]]]");
                                                DriverResultHeading = StringLoader.GetString("[[[ Drivers Found : 0]]]");
                                                ComponentResultHeading = StringLoader.GetString("[[[Game Components Found : 0]]]");
                                            }

                                            // DriverPercent is cast straight to the level enum.
                                            // The cast accepts any int, and no range check happens
                                            // here.
                                            oScanResultModel.EDriverupdaterLevel = (cUIEnum.eScanCompletedlevel)oLastScanSettings.DriverPercent;
                                            // The main window view model is captured here.
                                            // StartClean and the ignore and update handlers read
                                            // objResultset, so they depend on this line having
                                            // run.
                                            objResultset = (MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext;
                                            var objResultsetData = this.objResultset.oMainScanner.Data;
                                            var lsScanResults = this.objResultset.oMainScanner.LsCatagory_Relations;
                                            this.oScanResultModel.DriverUpdaterResultDetail = new List<ScanResultModel.ResultDriverItemModel>();
                                            // Keeps the DriverUpdater super section with the
                                            // Driver_Updater subcategory. DistinctBy on the
                                            // subcategory leaves at most one relation, so the loop
                                            // body runs once or not at all.
                                            lsScanResults.Where(x => x.SuperCatagory == eSuperSections.DriverUpdater && x.SubCatagory == eSubTypes.Driver_Updater).DistinctBy(y => y.SubCatagory).All(x =>
                                            {
                                                try
                                                {
                                                    // Entries are sorted by AgeDifference, largest
                                                    // first, then by name. The sort dereferences
                                                    // DriverFoundItem, so an entry without one throws;
                                                    // the inner catch logs it and no driver rows are
                                                    // added for this pass.
                                                    var cDriverUpdater = objResultsetData.Where(z => z.SubCategory == x.SubCatagory).OrderByDescending(z => z.DriverFoundItem.AgeDifference).ThenBy(z => z.DriverFoundItem.DriverName).ToList();
                                                    if (cDriverUpdater != null)
                                                    {
                                                        cDriverUpdater.ForEach(subitem =>
                                                        {
                                                            DriverInformation driver = subitem.DriverFoundItem;
                                                            // Only drivers with an empty ExcludedMd5 that are
                                                            // not ignored become rows. The available version and
                                                            // publisher show N/A unless the driver is outdated.
                                                            // For example, an outdated driver with installed 1.0
                                                            // and available 2.0 shows 2.0 and Critical severity,
                                                            // while an up-to-date one shows N/A and NonCritical.
                                                            if (driver != null
                                                                && string.IsNullOrEmpty(driver.ExcludedMd5)
                                                                && !driver.IsIgnored)
                                                            {
                                                                this.oScanResultModel.DriverUpdaterResultDetail.Add(new ScanResultModel.ResultDriverItemModel
                                                                                                                        {
                                                                                                                            eMainCategory = x.MainCatagory,
                                                                                                                            eDetectionSubType = x.SubCatagory,
                                                                                                                            DriverId = driver.DriverId,
                                                                                                                            strClassGuid = driver.ClassGUID,
                                                                                                                            strDriverName = driver.DriverName,
                                                                                                                            strCategoryName = driver.CategoryName,
                                                                                                                            strAvailbleVersion = driver.IsOutdated ? driver.AvailableVersion : StringLoader.GetString("[[[N/A]]]"),
                                                                                                                            strInstalledVersion = driver.InstalledVersion,
                                                                                                                            strAvailblePublisher = driver.IsOutdated ? driver.AvailablePublisher : StringLoader.GetString("[[[N/A]]]"),
                                                                                                                            strInstalledPublisher = driver.InstalledPublisher,
                                                                                                                            strDeviceInstanceId = driver.InstallId,
                                                                                                                            availableDate = driver.AvailableDate,
                                                                                                                            installedDate = driver.InstalledDate,
                                                                                                                            eDriverSeverity = driver.IsIgnored
                                                                                                                                                  ? cUIEnum.eDriverScanCompletedlevel.Ignored
                                                                                                                                                  : driver.IsOutdated
                                                                                                                                                        ? cUIEnum.eDriverScanCompletedlevel.Critical
                                                                                                                                                        : cUIEnum.eDriverScanCompletedlevel.NonCritical,
                                                                                                                            bCompliantGUI = GlobalObjects.IsHideNONCompliantGUI(),
                                                                                                                        });
                                                            }
                                                        });
                                                    }
                                                    cDriverUpdater = null;
                                                }
                                                catch (Exception ex)
                                                {
                                                    GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:SetErrorDetails():Method exception", ex);
                                                }
                                                return true;
                                            });

                                            // The component list is replaced with a new empty one
                                            // on every rebuild, just like the driver list above.
                                            this.oScanResultModel.ComponentResultDetail = new List<ScanResultModel.ResultComponentItemModel>();
                                            lsScanResults.Where(x => x.SuperCatagory == eSuperSections.DriverUpdater && x.SubCatagory == eSubTypes.Game_Components).DistinctBy(y => y.SubCatagory).All(x =>
                                            {
                                                try
                                                {
                                                    // OrderByDescending on a bool puts outdated
                                                    // components first, because true sorts after false
                                                    // and the order is reversed.
                                                    var cGameComponents = objResultsetData.Where(z => z.SubCategory == x.SubCatagory).OrderByDescending(z => z.GameComponentFoundItem.IsOutdated).ToList();
                                                    if (cGameComponents != null)
                                                    {
                                                        cGameComponents.All(subitem =>
                                                                                {
                                                                                    ComponentInformation component = subitem.GameComponentFoundItem;
                                                                                    if (component != null && !component.IsIgnored)
                                                                                    {
                                                                                        // The local isOutdated is true when ExcludedMd5 has
                                                                                        // text. In that case the row shows N/A for version,
                                                                                        // date and publisher, IsOutdated false and
                                                                                        // NonCritical severity. Otherwise those fields
                                                                                        // follow component.IsOutdated: an outdated component
                                                                                        // shows its AvailableVersion, its Publisher, a fixed
                                                                                        // date text and Critical severity.
                                                                                        bool isOutdated = !string.IsNullOrEmpty(component.ExcludedMd5);
                                                                                        this.oScanResultModel.ComponentResultDetail.Add(
                                                                                            new ScanResultModel.ResultComponentItemModel
                                                                                                {
                                                                                                    ExcludeMd5Setup = component.ExcludedMd5,
                                                                                                    eMainCategory = x.MainCatagory,
                                                                                                    eDetectionSubType = x.SubCatagory,
                                                                                                    AvailableVersion = isOutdated ? StringLoader.GetString("[[[N/A]]]") : component.IsOutdated ? component.AvailableVersion : StringLoader.GetString("[[[N/A]]]"),
                                                                                                    Guid = component.Guid,
                                                                                                    DisplayName = component.DisplayName,
                                                                                                    Date = isOutdated ? StringLoader.GetString("[[[N/A]]]") : component.IsOutdated ? "7/12/1980" : StringLoader.GetString("[[[N/A]]]"),
                                                                                                    Icon = component.Icon,
                                                                                                    Id = component.Id,
                                                                                                    InstallCommandLine = component.InstallCommandLine,
                                                                                                    InstallDate = component.InstallDate,
                                                                                                    InstallPublisher = component.InstallPublisher,
                                                                                                    InstallVersion = component.InstallVersion,
                                                                                                    IsActive = component.IsActive,
                                                                                                    IsIgnored = component.IsIgnored,
                                                                                                    IsOutdated = isOutdated ? false : component.IsOutdated,
                                                                                                    IsOutdateItemComponentChecked = component.IsOutdateItemComponentChecked,
                                                                                                    Publisher = isOutdated ? StringLoader.GetString("[[[N/A]]]") : component.IsOutdated ? component.Publisher : StringLoader.GetString("[[[N/A]]]"),
                                                                                                    Severity = component.Severity,
                                                                                                    Size = component.Size,
                                                                                                    url = component.url,
                                                                                                    eDriverSeverity = component.IsIgnored
                                                                                                                          ? cUIEnum.eDriverScanCompletedlevel.Ignored
                                                                                                                          : isOutdated
                                                                                                                                ? cUIEnum.eDriverScanCompletedlevel.NonCritical
                                                                                                                                : component.IsOutdated
                                                                                                                                      ? cUIEnum.eDriverScanCompletedlevel.Critical
                                                                                                                                      : cUIEnum.eDriverScanCompletedlevel.NonCritical,
                                                                                                    bCompliantGUI = GlobalObjects.IsHideNONCompliantGUI(),
                                                                                                });
                                                                                    }
                                                                                    return true;
                                                                                });
                                                    }
                                                    cGameComponents = null;
                                                }
                                                catch (Exception ex)
                                                {
                                                    GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:SetErrorDetails():Method exception", ex);
                                                }
                                                return true;
                                            });

                                            // Fresh collection views are built only for non-empty
                                            // lists; an empty list leaves the view property as it
                                            // was. A new view carries no filter, so a rebuild
                                            // drops any search filter set by ShowSearchResult.
                                            if (this.oScanResultModel.DriverUpdaterResultDetail != null
                                                && this.oScanResultModel.DriverUpdaterResultDetail.Count > 0)
                                            {
                                                this.oScanResultModel.DriverUpdateResultView = (new CollectionViewSource { Source = this.oScanResultModel.DriverUpdaterResultDetail }).View;
                                            }

                                            if (this.oScanResultModel.ComponentResultDetail != null
                                                    && this.oScanResultModel.ComponentResultDetail.Count > 0)
                                            {
                                                this.oScanResultModel.ComponentResultView = (new CollectionViewSource { Source = this.oScanResultModel.ComponentResultDetail }).View;
                                            }

                                            // Any component rows expand the expander. Driver rows
                                            // alone collapse it. When both lists are empty, the
                                            // expander keeps its state.
                                            if (this.oScanResultModel.ComponentResultDetail.Count > 0)
                                            {
                                                this.ExpanderToExpande(true);
                                            }
                                            else if (this.oScanResultModel.DriverUpdaterResultDetail.Count > 0)
                                            {
                                                this.ExpanderToExpande(false);
                                            }

                                            // The found flags follow the rows actually built. The
                                            // finish flag instead follows the stored outdated
                                            // counts, so the two can differ when items were
                                            // ignored or excluded.
                                            this.oScanResultModel.IsOutdatedDriverFnd = (this.oScanResultModel.DriverUpdaterResultDetail.Count > 0);
                                            this.oScanResultModel.IsGameComponentFnd = (this.oScanResultModel.ComponentResultDetail.Count > 0);
                                            this.oScanResultModel.IsOutdatedFinishBtnFnd = (this.oScanResultModel.LastScanDetails.DriverOutdatedCount > 0
                                                                                            || this.oScanResultModel.LastScanDetails.GameOutdatedCount > 0);

                                            if (!this.oScanResultModel.IsOutdatedDriverFnd)
                                            {
                                                // With no driver rows, a stored AllDriversUpToDate
                                                // value of 1 shows the connection message as the
                                                // status, and any other value shows None.
                                                if (GlobalObjects.GetCommonRegValue<int>("AllDriversUpToDate", 0) == 1)
                                                {
                                                    this.oScanResultModel.strOutdatedDriverstatus = StringLoader.GetString("[[[Please make sure you have an active Internet Connection]]]");
                                                }
                                                else
                                                {
                                                    this.oScanResultModel.strOutdatedDriverstatus = StringLoader.GetString("[[[None]]]");
                                                }
                                            }
                                        });

                // The second SetStatusScreen call re-reads the settings. When bRefresh is true it
                // also posts the UI action that sets IsCheckAll and checks every row. The ignore
                // handlers pass false and apply their own check state afterwards.
                SetStatusScreen(bRefresh);

                // The main window's icon is recreated after every rebuild so it follows the new
                // results.
                cUIThread.UIThread(Application.Current.Dispatcher,
                                   () =>
                                   {
                                       ((MainWindowViewModel)((FrameworkElement)App.oMainWindowReference).DataContext).CreateCustomIcon(false);
                                   });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:SetErrorDetails():Method exception", ex);
            }
        }

        /// <summary>
        /// Maps the flag to the expander state: true expands it and false collapses it.
        /// </summary>
        private void ExpanderToExpande(bool IsComponentFound = false)
        {
            try
            {
                if (IsComponentFound)
                {
                    this.ScanResultExpander = cUIEnum.eExpanderState.Expanded;
                }
                else
                {
                    this.ScanResultExpander = cUIEnum.eExpanderState.Collapsed;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:ExpanderToExpande():Method exception", ex);
            }
        }

        private void WebResults_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        #region

        /// <summary>
        /// Filters both grids by case-insensitive substring: names and input are lowercased before
        /// Contains. For example, the input aud keeps a row named Audio Device. An empty input
        /// keeps every row, because Contains of an empty string is true. Views that are still null
        /// are skipped.
        /// </summary>
        public void ShowSearchResult(string strInputText)
        {
            try
            {
                if (this.oScanResultModel.ComponentResultView != null)
                    this.oScanResultModel.ComponentResultView.Filter = o => ((ScanResultModel.ResultComponentItemModel)o).DisplayName.ToLower().Contains(strInputText.ToLower());
                if (this.oScanResultModel.DriverUpdateResultView != null)
                    this.oScanResultModel.DriverUpdateResultView.Filter = o => ((ScanResultModel.ResultDriverItemModel)o).strDriverName.ToLower().Contains(strInputText.ToLower());

                // The expander follows the filtered component view: it collapses when no component
                // passes the filter or there is no view, and expands otherwise.
                if (this.oScanResultModel.ComponentResultView == null || this.oScanResultModel.ComponentResultView.Cast<ScanResultModel.ResultComponentItemModel>().Count() <= 0)
                {
                    this.ScanResultExpander = cUIEnum.eExpanderState.Collapsed;
                }
                else
                {
                    this.ScanResultExpander = cUIEnum.eExpanderState.Expanded;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:ShowSearchResult():Method exception", ex);
            }
        }

        #region SetStatusScreen

        /// <summary>
        /// SetStatusScreen
        /// </summary>
        internal void SetStatusScreen(bool bIsRefresh = false)
        {
            // Reloads LastScanDetails from the general settings and derives the final level from
            // the stored percentages.
            try
            {
                this.oScanResultModel.LastScanDetails = GlobalObjects.GENERAL_SETTINGS.GetLastScanDetails();

                // The list holds only DriverPercent, so Max returns that value unchanged. For
                // example, a DriverPercent of 2 gives the level whose number is 2.
                var oList = new List<int> { oScanResultModel.LastScanDetails.DriverPercent};
                this.oScanResultModel.EFinalLevel = (cUIEnum.eScanCompletedlevel)(oList.Max());
                oList = null;

                // Only a refresh call checks every row and sets IsCheckAll; the plain call from
                // the start of SetErrorDetails leaves the selection alone.
                if (bIsRefresh)
                {
                    cUIThread.UIThread(Application.Current.Dispatcher, () =>
                    {
                        this.oScanResultModel.EDriverupdaterLevel = (cUIEnum.eScanCompletedlevel)oScanResultModel.LastScanDetails.DriverPercent;
                        
                        this.IsCheckAll = true;
                        this.CheckUncheckDriverGridItems(this.IsCheckAll);
                    });
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:SetStatusScreen():Method exception", ex);
            }
        }

        #endregion SetStatusScreen

        /// <summary>
        /// SetProgreesValues
        /// </summary>
        /// <param name="nMaxValue"></param>
        internal void SetProgreesValues(int nMaxValue)
        {
            // Resets the progress range to 0 through nMaxValue and the current value to 0; the
            // assignments run on the UI thread through the dispatcher.
            try
            {
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                   
                    oScanResultModel.MinProgressValue = 0;
                    oScanResultModel.ProgressValue = 0;
                    oScanResultModel.MaxProgressValue = nMaxValue;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:SetProgreesValues()::Method exception", ex);
            }
        }

        /// <summary>
        /// DisplayProgress
        /// </summary>
        /// <param name="sMessage"></param>
        /// <param name="nItemCount"></param>
        internal void DisplayProgress(string sMessage, int nItemCount)
        {
            try
            {
                // Progress accumulates: each call adds nItemCount to the current value without
                // clamping to the maximum. For example, with a maximum of 10, three calls with 2
                // leave the value at 6.
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    oScanResultModel.DisplayItem = sMessage;               
                    oScanResultModel.ProgressValue += nItemCount;
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:DisplayProgress()::Method exception", ex);
            }
        }

        /// <summary>
        /// CleanCompleted
        /// </summary>
        internal void CleanCompleted()
        {
            try
            {
                // Restores the progress defaults after cleaning: an empty message, a range of 0 to
                // 100 and a value of 0.
                cUIThread.UIThread(Application.Current.Dispatcher, () =>
                {
                    oScanResultModel.DisplayItem = "";
                    oScanResultModel.MinProgressValue = 0;
                    oScanResultModel.MaxProgressValue = 100;
                    oScanResultModel.ProgressValue = 0;                  
                });
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel]:CleanCompleted()::Method exception", ex);
            }
        }
        #endregion
        /// <summary>
        /// BuyNowActivate
        /// </summary>
        /// <param name="oCommandParameter"></param>
        private void BuyNowActivate(object oCommandParameter)
        {
            // Unlike StartClean, this sets the nag source unconditionally and overwrites any
            // earlier value. It then runs the base class's BuyNowCommand with the same parameter.
            try
            {
                GlobalObjects.oAppNagTracking = cEnumsAll.eAppNagTracking.From_ScanResultActivate;
                BuyNowCommand.Execute(oCommandParameter);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("[ScanResultViewModel ]:BuyNowActivate():Method exception", ex);
            }
        }


        #endregion Implementation

        #region Bindable Property Definition

        /// <summary>
        /// Holds the row lists, their collection views, the last scan details and the progress
        /// values that the screen binds to.
        /// </summary>
        public ScanResultModel oScanResultModel
        { get; set; }

        /// <summary>
        /// ChildUserControl
        /// </summary>
        private object _ChildUserControl;
        public object ChildUserControl
        {
            get
            {
                return _ChildUserControl;
            }
            set
            {
                _ChildUserControl = value;
                OnPropertyChanged("ChildUserControl");
            }
        }

        /// <summary>
        /// SelectedTab
        /// </summary>
        private int _SelectedTab;
        /// <summary>
        /// Tab index set by the tab, circle and title commands from the command parameter.
        /// </summary>
        public int SelectedTab
        {
            get
            {
                return _SelectedTab;
            }
            set
            {
                _SelectedTab = value;
                OnPropertyChanged("SelectedTab");
            }
        }

        /// <summary>
        /// IsCheckAll
        /// </summary>
        private bool _IsCheckAll;
        /// <summary>
        /// Bulk selection state. SelectAllUnselectAllClick and a refreshing SetStatusScreen write
        /// it; CheckAll and the ignore handlers read it to decide how rows are checked.
        /// </summary>
        public bool IsCheckAll
        {
            get
            {
                return _IsCheckAll;
            }
            set
            {
                _IsCheckAll = value;
                this.OnPropertyChanged("IsCheckAll");
            }
        }

        /// <summary>
        /// bIsImgShield
        /// </summary>
        private bool _bIsImgShield;
        public bool bIsImgShield
        {
            get
            {
                return _bIsImgShield;
            }
            set
            {
                _bIsImgShield = value;
                OnPropertyChanged("bIsImgShield");
            }
        }

        /// <summary>
        /// bIsRegisteredVersion
        /// </summary>
        private bool _bIsRegisteredVersion;
        public bool bIsRegisteredVersion
        {
            get { return _bIsRegisteredVersion; }
            set
            {
                _bIsRegisteredVersion = value;
                OnPropertyChanged("bIsRegisteredVersion");
            }
        }

        /// <summary>
        /// bIsCompliantVersion
        /// </summary>
        private bool _bIsCompliantVersion;
        public bool bIsCompliantVersion
        {
            get { return _bIsCompliantVersion; }
            set
            {
                _bIsCompliantVersion = value;
                OnPropertyChanged("bIsCompliantVersion");
            }
        }

        /// <summary>
        /// strActionbuttonText
        /// </summary>
        private string _strActionbuttonText;
        public string strActionbuttonText
        {
            get
            {
                return _strActionbuttonText;
            }
            set
            {
                _strActionbuttonText = value;
                OnPropertyChanged("strActionbuttonText");
            }
        }

        /// <summary>
        /// bItemEnabled
        /// </summary>
        private bool _bItemEnabled;
        public bool bItemEnabled
        {
            get
            {
                return _bItemEnabled;
            }
            set
            {
                _bItemEnabled = value;
                this.OnPropertyChanged("bItemEnabled");
            }
        }

        /// <summary>
        /// IsCursor
        /// </summary>
        private bool _IsCursor;
        public bool IsCursor
        {
            get
            {
                return _IsCursor;
            }
            set
            {
                _IsCursor = value;
                OnPropertyChanged("IsCursor");
            }
        }

        /// <summary>
        /// SelectUnselectAllText
        /// </summary>
        private string _SelectUnselectAllText;
        /// <summary>
        /// Besides being the button caption, this text is compared by SelectAllUnselectAllClick to
        /// choose between checking and unchecking.
        /// </summary>
        public string SelectUnselectAllText
        {
            get
            {
                return _SelectUnselectAllText;
            }
            set
            {
                _SelectUnselectAllText = value;
                OnPropertyChanged("SelectUnselectAllText");
            }
        }

        /// <summary>
        /// ScanResultHeading
        /// </summary>
        private string _ScanResultHeading;
        public string ScanResultHeading
        {
            get
            {
                return _ScanResultHeading;
            }
            set
            {
                _ScanResultHeading = value;
                OnPropertyChanged("ScanResultHeading");
            }
        }

        /// <summary>
        /// ScanResultHeadingDesc
        /// </summary>
        private string _ScanResultHeadingDesc;
        public string ScanResultHeadingDesc
        {
            get
            {
                return _ScanResultHeadingDesc;
            }
            set
            {
                _ScanResultHeadingDesc = value;
                OnPropertyChanged("ScanResultHeadingDesc");
            }
        }


        /// <summary>
        /// DriverResultHeading
        /// </summary>
        private string _DriverResultHeading;
        public string DriverResultHeading
        {
            get
            {
                return _DriverResultHeading;
            }
            set
            {
                _DriverResultHeading = value;
                OnPropertyChanged("DriverResultHeading");
            }
        }

        /// <summary>
        /// ComponentResultHeading
        /// </summary>
        private string _ComponentResultHeading;
        public string ComponentResultHeading
        {
            get
            {
                return _ComponentResultHeading;
            }
            set
            {
                _ComponentResultHeading = value;
                OnPropertyChanged("ComponentResultHeading");
            }
        }

        /// <summary>
        /// IsItemSelected
        /// </summary>
        private bool _IsItemSelected;
        /// <summary>
        /// Mirrors the last value passed to CheckUncheckDriverGridItems, not whether any single row
        /// is checked.
        /// </summary>
        public bool IsItemSelected
        {
            get
            {
                return _IsItemSelected;
            }
            set
            {
                _IsItemSelected = value;
                this.OnPropertyChanged("IsItemSelected");
            }
        }

        /// <summary>
        /// ScanResultExpander
        /// </summary>
        private object _ScanResultExpander;
        /// <summary>
        /// Typed as object but set in this class only to eExpanderState values, by
        /// ExpanderToExpande, ShowSearchResult and AddDriverToIgnoreList.
        /// </summary>
        public object ScanResultExpander
        {
            get
            {
                return _ScanResultExpander;
            }
            set
            {
                _ScanResultExpander = value;
                OnPropertyChanged("ScanResultExpander");
            }
        }
        #endregion

        /// <summary>
        /// Main window view model assigned inside SetErrorDetails. It stays null until that method
        /// has run, and the clean, ignore and update handlers read scanner data through it.
        /// </summary>
        MainWindowViewModel objResultset;
    }
}
