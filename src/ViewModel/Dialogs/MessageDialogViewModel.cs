/*
 * Backs a message dialog by holding its title, main text, optional second text, dialog type and
 * button captions, and raising a property change notice on each set so a bound view can refresh.
 * SetDialogType fills the text and type. The four-argument overload also makes the second text
 * visible. The Yes, No, Cancel and Ok commands each take the dialog window as their parameter,
 * store a result in oMessageDialogResult and close that window. Exceptions in the constructor,
 * setup and click handlers are logged and never rethrown.
 */
using BelbeRio.Base;
using TALREVIK.ViewModel.NG;
using TALREVIK.ViewModel.Utils;
using System;
using System.Windows;
using System.Windows.Input;

namespace TALREVIK.ViewModel.Dialogs
{
    /// <summary>
    /// OnPropertyChanged and CanExecute are not declared here, so they are inherited from
    /// cBaseWindowModel.
    /// </summary>
    public class MessageDialogViewModel : cBaseWindowModel
    {
        public MessageDialogType oMessageDialogType
        {
            get
            {
                return _oMessageDialogType;
            }
            set
            {
                _oMessageDialogType = value;
                // The string passed must match the property name exactly, or a binding on
                // oMessageDialogType will not refresh.
                OnPropertyChanged("oMessageDialogType");
            }
        }
        /// <summary>
        /// Only the four-argument SetDialogType sets this to true, and nothing in this class sets
        /// it back to false, so a reused instance keeps the second text visible.
        /// </summary>
        public bool IsVisibleDescriptionChild
        {
            get
            {
                return _IsVisibleDescriptionChild;
            }
            set
            {
                _IsVisibleDescriptionChild = value;
                OnPropertyChanged("IsVisibleDescriptionChild");
            }
        }
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
                OnPropertyChanged("Description");
            }
        }
        public string DescriptionChild
        {
            get
            {
                return _DescriptionChild;
            }
            set
            {
                _DescriptionChild = value;
                OnPropertyChanged("DescriptionChild");
            }
        }
        public string Ok
        {
            get
            {
                return _Ok;
            }
            set
            {
                _Ok = value;
                OnPropertyChanged("Ok");
                OnPropertyChanged("Ok");
            }
        }
        public string Yes
        {
            get
            {
                return _Yes;
            }
            set
            {
                _Yes = value;
                OnPropertyChanged("Yes");
            }
        }
        public string No
        {
            get
            {
                return _No;
            }
            set
            {
                _No = value;
                OnPropertyChanged("No");
            }
        }
        public string Cancel
        {
            get
            {
                return _Cancel;
            }
            set
            {
                _Cancel = value;
                OnPropertyChanged("Cancel");
            }
        }

        public MessageDialogViewModel()
        {
            // No is the default result, so a window closed without any of the four commands leaves
            // No as the outcome.
            oMessageDialogResult = MessageDialogResult.No;
            // The captions are loaded one after another, so if a lookup throws, the later captions
            // and oWindowPopupNagViewModel stay null. For example, a failure on uid441 leaves
            // Cancel, No and Yes unset while Ok is already filled.
            try
            {
                Ok = StringLoader.GetString("uid1");
                Cancel = StringLoader.GetString("uid441");
                No = StringLoader.GetString("uid445");
                Yes = StringLoader.GetString("uid449");
                oWindowPopupNagViewModel = new WindowPopupNagViewModel();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MessageDialogViewModel", ex);
            }
        }

        public ICommand YesCommand
        {
            get
            {
                // Each read of the property builds a new command. The lambda ignores its parameter
                // and returns the shared CanExecute, so all four buttons are enabled or disabled
                // together.
                return new DelegateCommand(YesClicked, Window => CanExecute);
            }
        }

        public ICommand NoCommand
        {
            get
            {
                return new DelegateCommand(NoClicked, Window => CanExecute);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new DelegateCommand(CancelClicked, Window => CanExecute);
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new DelegateCommand(OkClicked, Window => CanExecute);
            }
        }

        /// <summary>
        /// DescriptionChild and IsVisibleDescriptionChild are not touched here, so they keep any
        /// values from an earlier call.
        /// </summary>
        internal void SetDialogType(string sTitle, string sDescription, MessageDialogType oDialogType)
        {
            try
            {
                Title = sTitle;
                Description = sDescription;
                oMessageDialogType = oDialogType;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("", ex);
            }
        }

        /// <summary>
        /// This overload does the same as the three-argument one, and also turns on the second text
        /// so the view shows DescriptionChild.
        /// </summary>
        internal void SetDialogType(string sTitle, string sDescription, string sDescriptionChild, MessageDialogType oDialogType)
        {
            try
            {
                Title = sTitle;
                Description = sDescription;
                DescriptionChild = sDescriptionChild;
                oMessageDialogType = oDialogType;
                IsVisibleDescriptionChild = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("", ex);
            }
        }

        private void YesClicked(object oCommandParameter)
        {
            try
            {
                // The view must pass the window itself as the command parameter. For any other
                // value, or null, the result is left unchanged and nothing closes.
                if (oCommandParameter is Window)
                {
                    // The result is stored before Close, so it is already set by the time the
                    // window has closed.
                    oMessageDialogResult = MessageDialogResult.Yes;
                    (oCommandParameter as Window).Close();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MessageDialogViewModel", ex);
            }
        }

        private void NoClicked(object oCommandParameter)
        {

            try
            {
                if (oCommandParameter is Window)
                {
                    // This handler records No explicitly even though No is also the default, so a
                    // later No click replaces any earlier result on a reused instance.
                    oMessageDialogResult = MessageDialogResult.No;
                    (oCommandParameter as Window).Close();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MessageDialogViewModel", ex);
            }
        }

        private void CancelClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    // Cancel is recorded here as its own result, separate from No.
                    oMessageDialogResult = MessageDialogResult.Cancel;
                    (oCommandParameter as Window).Close();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MessageDialogViewModel", ex);
            }
        }

        private void OkClicked(object oCommandParameter)
        {
            try
            {
                if (oCommandParameter is Window)
                {
                    // Ok is the result that a single-button dialog produces.
                    oMessageDialogResult = MessageDialogResult.OK;
                    (oCommandParameter as Window).Close();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MessageDialogViewModel", ex);
            }
        }

        /// <summary>
        /// This internal field is written only by the four click handlers and the constructor, so
        /// it can be read inside the assembly once the window has closed.
        /// </summary>
        internal MessageDialogResult oMessageDialogResult;

        private MessageDialogType _oMessageDialogType;

        private bool _IsVisibleDescriptionChild;

        private string _Title;

        private string _Description;

        private string _DescriptionChild;

        private string _Ok;

        private string _Yes;

        private string _No;

        private string _Cancel;

        private WindowPopupNagViewModel oWindowPopupNagViewModel;
    }
}
