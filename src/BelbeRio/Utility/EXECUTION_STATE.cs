/*
 * Bit flags matching the Windows execution-state values, combined with OR; ES_CONTINUOUS |
 * ES_SYSTEM_REQUIRED is 0x80000001. The uint base is needed because 0x80000000 is above
 * int.MaxValue.
 */
namespace BelbeRio.Utility
{
    public enum EXECUTION_STATE : uint
    {
        ES_DISPLAY_REQUIRED = 0x00000002,
        ES_SYSTEM_REQUIRED = 0x00000001,
        ES_AWAYMODE_REQUIRED = 0x00000040,
        ES_CONTINUOUS = 0x80000000
    }
}
