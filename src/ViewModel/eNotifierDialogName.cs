/*
 * Names each notifier dialog. Only Unknown is set explicitly, at 0, so the rest are numbered 1 to
 * 23 in the listed order. Inserting a member shifts every later value, which changes any stored or
 * compared integers.
 */
namespace TALREVIK.ViewModel
{
    public enum eNotifierDialogName
    {
        Unknown = 0,
        Settings,
        FeedBack,
        AboutUs,
        ActivateNow,
        Finish,
        ScanResult,
        CheckForUpdate,
        TechnicalSuport,
        FAQs,
        WebSite,
        BuyNowSlider,
        BuyNow,
        InstallNotice,
        TrustedPublisher,
        DriverDetailPopup,
        DetectingProblem,
        ActivateNowCustom,
        SystemInformation,
        SingleDrvDetailPopup,
        ScanCompletePopup,
        ComponentDetailPopup,
        SingleCmponentDetailPopup,
        MinimizeToTray
    }
}
