/*
 * The operations on drivers: backup, restore, install, rollback and uninstall.
 */
namespace BelbeRio.DriverLib
{
    public enum OPERATION_TYPE
    {
        BACKUP,
        RESTORE,
        INSTALL,
        ROLLBACK,
        UNINSTALL
    }
}
