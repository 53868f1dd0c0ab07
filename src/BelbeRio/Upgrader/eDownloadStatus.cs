/*
 * Result codes for a download: 0 before it starts, 1 on success, and 2 through 14 for separate
 * failure kinds such as network, timeout, input/output, URL or memory errors.
 */
namespace BelbeRio.Upgrader
{
    public enum eDownloadStatus
    {
        NotStarted = 0,
        Success = 1,

        Failed = 2,
        PartialDownload = 3,
        DownloadAborted = 4,
        FailedNoInternet = 5,
        FailedNoInternetProtocalErr = 6,
        FailedInternetTimedOut = 7,
        FailedNoInternetUnknown = 8,
        IOErr = 9,
        UnknownError = 10,
        TimeOutError = 11,
        InvalidURL = 12,
        InSufficientMemory = 13,
        ConnectError = 14
    }
}
