/*
 * How a notification is presented: as a nag, a direct download or a browser page, numbered 1 to 3.
 */
namespace BelbeRio.Upgrader
{
    public enum eNotifyDisplayType
    {
        ShowNag = 0x01,

        DirectDownload = 0x02,

        OpenInBrowser = 0x03
    }
}
