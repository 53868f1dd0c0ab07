/*
 * Shows licence state and details of the local machine as bindable text. The constructor creates
 * an AboutUsModel and then calls IntializeControls. That method reads GlobalObjects.LicManager and
 * GlobalObjects.oHardwareDetails once and assigns each value through a property whose setter
 * notifies the view. Any exception in either step is logged through GlobalObjects.AppLogger, and
 * properties not yet assigned stay null. BackForm hands its command parameter to
 * OnCallMainWindowEvent.
 */
using System;
using System.Text;
using TALREVIK.Model.UC;
using TALREVIK.UIClasses;
using TALREVIK.ViewModel.Utils;
using BelbeRio.Base;
using TALREVIK.Views.UC;

namespace TALREVIK.ViewModel.UC
{
    public class AboutUsViewModel : cBaseWindowModel
    {
        // Public Fields

        private AboutUsModel _AboutUsModel = null;

        public AboutUsModel oAboutUsModel
        {
            get { return _AboutUsModel; }
            set { _AboutUsModel = value; }
        }

        #region Constructor
        public AboutUsViewModel()
        {
            // If creating AboutUsModel throws, IntializeControls is skipped and every text
            // property keeps its null default.
            try
            {
                oAboutUsModel = new AboutUsModel();
                IntializeControls();
            }
            catch (Exception c)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.GetString("gHXRbN142nPwA7Ie4j", "BP4ITwPUvKla/lg/1M2zWt0srXmg0wUmM7rbloPH7KH="), c);
            }
        }
        #endregion

        #region Activate Params

        /// <summary>
        /// Each field below pairs with a property whose setter stores the value and then calls
        /// OnPropertyChanged with a name from StringDecryptor.GetString, so bound text refreshes
        /// whenever IntializeControls assigns it.
        /// </summary>
        private string _TrialL_Version;

        public string TrialL_Version
        {
            get { return _TrialL_Version; }
            set { _TrialL_Version = value; OnPropertyChanged(StringDecryptor.GetString("gHXRbN142nFIAYbt4r8aWYPF2d7Z", "BP9XYvPCvOzkDVHskFKpYQGtpRufwuTu")); }
        }

        private string _SystemName;

        public string SystemName
        {
            get { return _SystemName; }
            set { _SystemName = value; OnPropertyChanged(StringDecryptor.GetString("gHXRbN142nGj6IYoj82RM9u/jJmw", "BP9XYvPCvOzkDVHskFKpYQGtpRufwuTu")); }
        }
        
        private string _BoardMakerDetails;

        public string BoardMakerDetails
        {
            get { return _BoardMakerDetails; }
            set { _BoardMakerDetails = value; OnPropertyChanged(StringDecryptor.GetString("gHXRbN142nGLy9WGtdvN9fCb8cIm", "BP9XYvPCvOzkDVHskFKpYQGtpRufwuTu")); }
        }

        private string _ProcessorDetails;

        public string ProcessorDetails
        {
            get { return _ProcessorDetails; }
            set { _ProcessorDetails = value; OnPropertyChanged(StringDecryptor.GetString("gHXRbN142nF4oIcJVEXhDu1PpYf7", "BP9XYvPCvOzkDVHskFKpYQGtpRufwuTu")); }
        }

        private string _RAMMemory;

        public string RAMMemory
        {
            get { return _RAMMemory; }
            set { _RAMMemory = value; OnPropertyChanged(StringDecryptor.GetString("gHXRbN142nHi6Uwvj/p0r38ZpLe0", "BP9XYvPCvOzkDVHskFKpYQGtpRufwuTu")); }
        }

        private string _GraphicsCard;

        public string GraphicsCard
        {
            get { return _GraphicsCard; }
            set { _GraphicsCard = value; OnPropertyChanged(StringDecryptor.GetString("gHXRbN142nHcghRHJjLXJfLtOCO6", "BP9XYvPCvOzkDVHskFKpYQGtpRufwuTu")); }
        }

        private string _OSInfo;

        public string OSInfo
        {
            get { return _OSInfo; }
            set { _OSInfo = value; OnPropertyChanged(StringDecryptor.GetString("gHXRbN142nHxGanfRKxH4780oCzr", "BP9XYvPCvOzkDVHskFKpYQGtpRufwuTu")); }
        }

        #endregion Activate Params

        #region Event Handling

        private void BackForm(object oCommandParameter)
        {
            // Passes the command parameter as the first argument and null as the second, leaving
            // the main window to decide what to do.
            OnCallMainWindowEvent(oCommandParameter, null);
        }

        #endregion Event Handling

        #region >UserInterface Init

        // Public Methods

        public void IntializeControls()
        {
            // Each call rereads licence and hardware state, so calling this public method again
            // refreshes every property.
            try
            {
                // Three-way choice on RegStatus: Registered picks the first key,
                // SubscriptionExpired the second, and any other status the third. The chosen key
                // is then looked up with StringLoader.GetString to give the displayed text.
                TrialL_Version = StringLoader.GetString(GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.Registered ? StringDecryptor.GetString("gHWeYeAPUZJQzHvaatPC4U7ElFtQ", "UNpRlYH2Y/yJUAZVpwy4mjrh+gM1LeKX+s/2zKvzU3Gdpf7Lq4BALNXUTRUJd2GKC5iw7nphY20vg/TPXuiljr==") : GlobalObjects.LicManager.regDetails.RegStatus == eRegStats.SubscriptionExpired ? StringDecryptor.GetString("gHWeYeAPUZJQzHvaatPC4U7ElFtQ", "AyavMy9KBNV0mk05zEx0IPZeSBZ85E7eh2d9oY5OXUNG3WlOm2lfp6qZ3WHnKFdl9JtPBfiaPXEooD2cAxoQfB==") : StringDecryptor.GetString("gHWeYeAPUZJQzHvaatPC4U7ElFtQ", "8Hyz/Rpd0kivH/Bd3EBGPPc7/AUwiBsURdrfAS1pyPRAqmC6wrL9iPtOgd5TQweu0za29FdldVkGECiRoRZSZV=="));

                OSInfo = GlobalObjects.oHardwareDetails.OS;
                // Board maker and board details are joined with a separator string between them;
                // under C# string concatenation a null part contributes nothing.
                BoardMakerDetails = GlobalObjects.oHardwareDetails.motherboardDetails.BoardMaker + StringDecryptor.GetString("DQ0N", "Wt3p1BBp2kWfk9O8BMxfdg==") + GlobalObjects.oHardwareDetails.motherboardDetails.BoardDetails;
                SystemName = GlobalObjects.oHardwareDetails.ComputerName;
                ProcessorDetails = GlobalObjects.oHardwareDetails.processorDetails.ProcessorName;
                RAMMemory = GlobalObjects.oHardwareDetails.PhysicalMemory;
                // Assigned last, so if reading the graphics card throws, the catch below logs it
                // and every earlier property keeps the value it was just given.
                GraphicsCard = GlobalObjects.oHardwareDetails.GraphicCard.CardDescription;
            }
            catch (Exception c)
            {
                GlobalObjects.AppLogger.LogException(StringDecryptor.GetString("DQA2KrmgppSNAup3+HlvaEiVYzRPPnJBstssOzR80yoI", "iftg8PY02p9D3xLL5HKj9JjMFnzUCWI+5pG9znH95EiwwVuXTRF1L7SYHXkxpOebpMbBe3QHki3VpPOs5gf/qfAhIZnbgfKSupLx/w7u5TZEwN9yn8go1p2gOy7qokLZz+zvD/ZQabTnKzvPyY+SJEoW9hTVxHhMKJOMsYKVLHnTsWI7PP/rn5tl50+KYsso2VgRzGCZCEVXZr5DlPyogpsXNg=="), c);
            }
        }
        
        #endregion >UserInterface Init
    }
}
