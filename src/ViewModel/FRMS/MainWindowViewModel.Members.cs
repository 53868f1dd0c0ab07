using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BelbeRio.Base;
using TALREVIK.Views.Splash;

namespace TALREVIK.ViewModel.FRMS
{
	// Members that the other MainWindowViewModel partials call and that no partial holds.
	public partial class MainWindowViewModel
	{
		/// <summary>Show_Splash's backing field.</summary>
		private bool bShowSplash;

		/// <summary>A scan that ends (false) closes the splash that the start may still show.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Splash_OnScan(bool bShow)
		{
			// A true call does nothing here; only the end of a scan closes the splash.
			if (!bShow)
				cSplash.CloseSplashScreen();
		}

		/// <summary>An update that starts (false) closes the splash that the start may still show.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Splash_OnClean(bool bShow)
		{
			if (!bShow)
				cSplash.CloseSplashScreen();
		}

		/// <summary>The UI-thread step before an event-log toast; like the USB toast's, it has nothing to do once the other windows are closed.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RealTimeMonitorItemFound_OnUIThread()
		{
		}

		/// <summary>The trial status bar's scan button.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Start()
		{
			ChangeScreen(cEnumsAll.eMainScreen.Scan);
		}

		/// <summary>The trial status bar's update button.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Update()
		{
			ChangeScreen(cEnumsAll.eMainScreen.Cleaning, TALREVIK.ViewModel.Utils.cEventHandler.eResultChildScreen.Overview, false, eDriverInstallationType.InstallAll);
		}

		/// <summary>A start from the Windows search opens the overview, or the page that its second argument names.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void GotoPageFromSpotlight(List<string> lsParams)
		{
			// Overview is kept when no page argument follows the first one.
			cEnumsAll.eMainScreen oScreen = cEnumsAll.eMainScreen.Overview;
			// TryParse ignores case and writes its default value on failure, so the reset restores
			// Overview. A numeric string also parses, so "2" gives value 2 of the enum even if no
			// member has it.
			if (lsParams.Count > 1 && !Enum.TryParse(lsParams[1], true, out oScreen))
				oScreen = cEnumsAll.eMainScreen.Overview;
			ChangeScreen(oScreen);
		}
	}
}
