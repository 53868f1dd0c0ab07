/*
 * Base for view models that raises PropertyChanged by handing the call to cUIThread.UIThread with
 * the application dispatcher, keeps a CanExecute flag that starts true, and exposes
 * CallMainWindowEvent for subclasses to raise.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace TALREVIK.ViewModel.Utils
{
	public class BaseNotifyViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(string sPropertyName)
		{
			if (this.PropertyChanged != null)
			{
				// Application.Current must be set here, because its Dispatcher is read whenever a
				// handler is attached.
				cUIThread.UIThread(Application.Current.Dispatcher, delegate
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs(sPropertyName));
				});
			}
		}

		private bool canExecute;
		public bool CanExecute
		{
			get
			{
				return this.canExecute;
			}
			set
			{
				if (this.canExecute == value)
				{
					return;
				}
				this.canExecute = value;
			}
		}
		public event EventHandler CallMainWindowEvent;
		protected virtual void OnCallMainWindowEvent(object sender, EventArgs e = null)
		{
			try
			{
				if (this.CallMainWindowEvent != null)
				{
					this.CallMainWindowEvent(sender, e);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}
        public BaseNotifyViewModel()
        {
            this.CanExecute = true;
        }
	}
}
