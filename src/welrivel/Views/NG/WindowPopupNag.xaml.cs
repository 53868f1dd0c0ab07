namespace TALREVIK.Views.NG {
  using System;
  using System.CodeDom.Compiler;
  using System.Windows;
  using System.Windows.Controls;
  
  
  public class WindowPopupNag : Window, System.Windows.Markup.IComponentConnector {
    
    internal WindowPopupNag PopupNag;

    internal System.Windows.Controls.Grid grdMain;
    
    internal System.Windows.Controls.Grid grdInstallNotice;

    internal System.Windows.Controls.Grid grdTrustedPublisher;
    
    internal System.Windows.Controls.Grid grdDriverItemDetails;

    internal System.Windows.Controls.Button btnCancel;
    
    internal System.Windows.Controls.Grid LoaderGrid1;

    internal System.Windows.Controls.Grid grdDriverComponentDetails;
    
    internal System.Windows.Controls.Button btnCompCancel;
    
    internal System.Windows.Controls.Grid LoaderGridComp;

    internal System.Windows.Controls.Grid grdDriverSingleDrvUpdt;
    
    internal System.Windows.Controls.Button btnDrvUpdate;
    
    internal System.Windows.Controls.Button btnDrvUpdateCompliance;

    internal System.Windows.Controls.Button btnDrvUpdateAll;
    
    internal System.Windows.Controls.Grid LoaderDrvGrid1;
    
    internal System.Windows.Controls.Grid grdDetectedProblems;
    
    internal System.Windows.Controls.Button btnFixCancle;
    
    internal System.Windows.Controls.Border brDetectedErrors;
    
    internal System.Windows.Controls.Grid grdDetectedErrors;
    
    internal System.Windows.Controls.ListBox lstIgnoreList;
    
    internal System.Windows.Controls.Button btnFixRepair;
    
    internal System.Windows.Controls.Border borSystemInformation;

    internal System.Windows.Controls.Grid grdSystemInformation;
    
    internal System.Windows.Controls.Grid grTabControl;
    
    internal System.Windows.Controls.TabControl mainTab;
    
    internal System.Windows.Controls.TabItem tabOverView;
    
    internal System.Windows.Controls.TabItem tabOperratingSystem;
    
    internal System.Windows.Controls.Grid StackPanelGenerals;
    
    internal System.Windows.Controls.TabItem tabProcessorMotherBord;

    internal System.Windows.Controls.TabItem tabMemoryDevice;
    
    internal System.Windows.Controls.ListView lstMemoryDetails;
    
    internal System.Windows.Controls.TabItem tabDisplay;
    
    internal System.Windows.Controls.ListView lstDisplayDetails;

    internal System.Windows.Controls.TabItem tabNetWork;
    
    internal System.Windows.Controls.ListView lstNetWorkDetails;
    
    internal System.Windows.Controls.Button btnSystemInformationExport;
    
    internal System.Windows.Controls.Button btnSystemInformationCancel;
    
    internal System.Windows.Controls.Border brActivated;
    
    internal System.Windows.Controls.Grid grdActivated;
    
    internal System.Windows.Controls.TextBlock txtDataBase;
    
    internal System.Windows.Controls.Button btnActivateKey;
    
    internal System.Windows.Controls.Button btnActivate;

    internal System.Windows.Controls.Grid grdAfterScanComplete;

    private bool _contentLoaded;
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public WindowPopupNag() {
      this.InitializeComponent();
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public WindowPopupNag(System.Windows.Window oParentWindow) : 
            this() {
      if ((oParentWindow != null)) {
        this.Owner = oParentWindow;
        this.Width = oParentWindow.Width;
        this.Height = oParentWindow.Height;
        if ((oParentWindow.WindowState == System.Windows.WindowState.Maximized)) {
          this.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size.Width;
          this.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size.Height;
        }
      }

      else {
        this.Owner = App.oMainWindowReference;
        this.Width = App.oMainWindowReference.Width;
        this.Height = App.oMainWindowReference.Height;
      }
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void InitializeComponent() {
      if (this._contentLoaded) {
        return;
      }
      this._contentLoaded = true;
      System.Uri resourceLocater = new System.Uri("/BITD UI;component/views/ng/windowpopupnag.xaml", System.UriKind.Relative);
      System.Windows.Application.LoadComponent(this, resourceLocater);
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
      return System.Delegate.CreateDelegate(delegateType, this, handler);
    }
    
    [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
      switch (connectionId) {
      case 1:
        this.PopupNag = ((WindowPopupNag)(target));
        return;
      case 2:
        this.grdMain = ((System.Windows.Controls.Grid)(target));
        return;
      case 3:
        this.grdInstallNotice = ((System.Windows.Controls.Grid)(target));
        return;
      case 4:
        this.grdTrustedPublisher = ((System.Windows.Controls.Grid)(target));
        return;
      case 5:
        this.grdDriverItemDetails = ((System.Windows.Controls.Grid)(target));
        return;
      case 6:
        this.btnCancel = ((System.Windows.Controls.Button)(target));
        return;
      case 7:
        this.LoaderGrid1 = ((System.Windows.Controls.Grid)(target));
        return;
      case 8:
        this.grdDriverComponentDetails = ((System.Windows.Controls.Grid)(target));
        return;
      case 9:
        this.btnCompCancel = ((System.Windows.Controls.Button)(target));
        return;
      case 10:
        this.LoaderGridComp = ((System.Windows.Controls.Grid)(target));
        return;
      case 11:
        this.grdDriverSingleDrvUpdt = ((System.Windows.Controls.Grid)(target));
        return;
      case 12:
        this.btnDrvUpdate = ((System.Windows.Controls.Button)(target));
        return;
      case 13:
        this.btnDrvUpdateCompliance = ((System.Windows.Controls.Button)(target));
        return;
      case 14:
        this.btnDrvUpdateAll = ((System.Windows.Controls.Button)(target));
        return;
      case 15:
        this.LoaderDrvGrid1 = ((System.Windows.Controls.Grid)(target));
        return;
      case 16:
        this.grdDetectedProblems = ((System.Windows.Controls.Grid)(target));
        return;
      case 17:
        this.btnFixCancle = ((System.Windows.Controls.Button)(target));
        return;
      case 18:
        this.brDetectedErrors = ((System.Windows.Controls.Border)(target));
        return;
      case 19:
        this.grdDetectedErrors = ((System.Windows.Controls.Grid)(target));
        return;
      case 20:
        this.lstIgnoreList = ((System.Windows.Controls.ListBox)(target));
        return;
      case 21:
        this.btnFixRepair = ((System.Windows.Controls.Button)(target));
        return;
      case 22:
        this.borSystemInformation = ((System.Windows.Controls.Border)(target));
        return;
      case 23:
        this.grdSystemInformation = ((System.Windows.Controls.Grid)(target));
        return;
      case 24:
        this.grTabControl = ((System.Windows.Controls.Grid)(target));
        return;
      case 25:
        this.mainTab = ((System.Windows.Controls.TabControl)(target));
        return;
      case 26:
        this.tabOverView = ((System.Windows.Controls.TabItem)(target));
        return;
      case 27:
        this.tabOperratingSystem = ((System.Windows.Controls.TabItem)(target));
        return;
      case 28:
        this.StackPanelGenerals = ((System.Windows.Controls.Grid)(target));
        return;
      case 29:
        this.tabProcessorMotherBord = ((System.Windows.Controls.TabItem)(target));
        return;
      case 30:
        this.tabMemoryDevice = ((System.Windows.Controls.TabItem)(target));
        return;
      case 31:
        this.lstMemoryDetails = ((System.Windows.Controls.ListView)(target));
        return;
      case 32:
        this.tabDisplay = ((System.Windows.Controls.TabItem)(target));
        return;
      case 33:
        this.lstDisplayDetails = ((System.Windows.Controls.ListView)(target));
        return;
      case 34:
        this.tabNetWork = ((System.Windows.Controls.TabItem)(target));
        return;
      case 35:
        this.lstNetWorkDetails = ((System.Windows.Controls.ListView)(target));
        return;
      case 36:
        this.btnSystemInformationExport = ((System.Windows.Controls.Button)(target));
        return;
      case 37:
        this.btnSystemInformationCancel = ((System.Windows.Controls.Button)(target));
        return;
      case 38:
        this.brActivated = ((System.Windows.Controls.Border)(target));
        return;
      case 39:
        this.grdActivated = ((System.Windows.Controls.Grid)(target));
        return;
      case 40:
        this.txtDataBase = ((System.Windows.Controls.TextBlock)(target));
        return;
      case 41:
        this.btnActivateKey = ((System.Windows.Controls.Button)(target));
        return;
      case 42:
        this.btnActivate = ((System.Windows.Controls.Button)(target));
        return;
      case 43:
        this.grdAfterScanComplete = ((System.Windows.Controls.Grid)(target));
        return;
      default:
        this._contentLoaded = true;
        break;
      }
    }
  }
}
