/* Stand-in for newdev.dll (see devices.h): install an INF on the device with a hardware id, roll back a device's driver,
   uninstall a device. Each call is written to DEVICEAPI_LOG and answered by the device's install / rollback / uninstall. */
#include "devices.h"
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>

API BOOL UpdateDriverForPlugAndPlayDevicesW(void *hwndParent, const WCHAR *HardwareId, const WCHAR *FullInfPath, DWORD InstallFlags,
    BOOL *bRebootRequired)
{
    char *id = from_wide(HardwareId), *inf = from_wide(FullInfPath), what[2200];
    device *dev;
    int n = load_devices(&dev), i;
    const char *result = "no-device";
    for (i = 0; i < n; i++)
        if (has_id(&dev[i], id, 0)) {
            result = dev[i].install;
            break;
        }
    snprintf(what, sizeof what, "%s %s flags=%u", id, inf, InstallFlags);
    BOOL ok = answer("UpdateDriverForPlugAndPlayDevices", what, result, bRebootRequired);
    if (i == n)
        errno = ERROR_NO_SUCH_DEVINST;
    free(id);
    free(inf);
    free_devices(dev, n);
    return ok;
}

API BOOL DiRollbackDriver(devset *set, SP_DEVINFO_DATA *DeviceInfoData, void *hwndParent, DWORD Flags, BOOL *NeedReboot)
{
    device *d = set_device(set, DeviceInfoData);
    if (!d)
        return 0;
    return answer("DiRollbackDriver", d->instance ? d->instance : "", d->rollback, NeedReboot);
}

API BOOL DiUninstallDevice(void *hwndParent, devset *set, SP_DEVINFO_DATA *DeviceInfoData, DWORD Flags, BOOL *NeedReboot)
{
    device *d = set_device(set, DeviceInfoData);
    if (!d)
        return 0;
    return answer("DiUninstallDevice", d->instance ? d->instance : "", d->uninstall, NeedReboot);
}
