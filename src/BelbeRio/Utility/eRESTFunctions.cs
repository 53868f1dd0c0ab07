/*
 * The REST calls for activation and key installation, numbered 0 to 5.
 */
namespace BelbeRio.Utility
{
    public enum eRESTFunctions
    {
        GetActivationStatus2,
        GetActivationStatus,
        InstallKey,
        InstallKey2,
        SerialInstallNew,
        FindRegStatusNew
    }
}
