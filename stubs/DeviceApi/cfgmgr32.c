/* Stand-in for cfgmgr32.dll (see devices.h): a device node's status and problem code as the device file gives them
   (DevInst is the device's place in the file, from 1), and the root node's re-enumeration. */
#include "devices.h"
#include <stdlib.h>

#define ROOT_DEVINST 0x10000
#define DN_DRIVER_LOADED 0x2
#define DN_STARTED 0x8
#define DN_HAS_PROBLEM 0x400

API int CM_Get_DevNode_Status(DWORD *pulStatus, DWORD *pulProblemNumber, DWORD dnDevInst, int ulFlags)
{
    device *dev;
    int n = load_devices(&dev), ret = CR_NO_SUCH_DEVINST;
    if (dnDevInst >= 1 && (int)dnDevInst <= n) {
        *pulProblemNumber = (DWORD)dev[dnDevInst - 1].problem;
        *pulStatus = *pulProblemNumber ? DN_HAS_PROBLEM : DN_DRIVER_LOADED | DN_STARTED;
        ret = CR_SUCCESS;
    }
    free_devices(dev, n);
    return ret;
}

/* no id: the root of the device tree */
API int CM_Locate_DevNodeW(DWORD *pdnDevInst, const WCHAR *pDeviceID, int ulFlags)
{
    device *dev;
    char *id = from_wide(pDeviceID);
    int n = load_devices(&dev), i = find_device(dev, n, id);
    *pdnDevInst = *id ? (DWORD)(i + 1) : ROOT_DEVINST;
    free(id);
    free_devices(dev, n);
    return *pdnDevInst ? CR_SUCCESS : CR_NO_SUCH_DEVINST;
}

API int CM_Reenumerate_DevNode(DWORD dnDevInst, int ulFlags)
{
    return CR_SUCCESS;
}
