/*
 * When a notice shows; ShowAlways's 3 equals 1 OR 2.
 */
namespace BelbeRio.Upgrader
{
    public enum eNotifyType
    {
        ShowInRegisterOnly = 0x01,

        ShowInTrialOnly = 0x02,

        ShowAlways =  0x03,
    }
}
