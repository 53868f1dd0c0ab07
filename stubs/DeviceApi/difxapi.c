/* Stand-in for DIFxAPI.dll (see devices.h): DriverPackageInstallW installs an INF on the device whose hardware or
   compatible id the INF names; written to DEVICEAPI_LOG and answered by that device's install (0 = success). */
#include "devices.h"
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* the INF's text, NUL bytes dropped (so a UTF-16 INF reads as its ASCII) */
static char *read_inf(const char *path)
{
    FILE *f = fopen(path, "rb");
    char *text = NULL;
    size_t n = 0;
    int c;
    if (!f)
        return NULL;
    while ((c = fgetc(f)) != EOF)
        if (c) {
            text = realloc(text, n + 2);
            text[n++] = (char)c;
        }
    fclose(f);
    if (text)
        text[n] = 0;
    return text;
}

API DWORD DriverPackageInstallW(const WCHAR *DriverPackageInfPath, DWORD Flags, void *pInstallerInfo, BOOL *pNeedReboot)
{
    char *inf = from_wide(DriverPackageInfPath), *text = read_inf(inf), what[1100];
    device *dev;
    int n = load_devices(&dev), i;
    const char *result = text ? "no-device" : "no-inf";
    for (i = 0; text && i < n; i++)
        if (has_id(&dev[i], text, 1)) {
            result = dev[i].install;
            break;
        }
    snprintf(what, sizeof what, "%s flags=%u", inf, Flags);
    DWORD ret = answer("DriverPackageInstall", what, result, pNeedReboot) ? 0
        : !text ? ERROR_FILE_NOT_FOUND : i < n ? ERROR_INSTALL_FAILURE : (DWORD)ERROR_NO_SUCH_DEVINST;
    free(inf);
    free(text);
    free_devices(dev, n);
    return ret;
}
