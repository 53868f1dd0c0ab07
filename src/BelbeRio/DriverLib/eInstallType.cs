/*
 * Tells whether an install targets a driver or a game component.
 */
namespace BelbeRio.DriverLib
{
    public enum INSTALL_TYPE
    {
        DRIVER,
        GAME_COMPONENT
    }
}
