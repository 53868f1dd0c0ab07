/* Stand-in for setupapi.dll (see devices.h): the calls SetupAPIDriver declares and the program makes - the device list
   and its properties, the installed driver of each device, INF signatures, and the class installer (enable a device). */
#define _GNU_SOURCE
#include "devices.h"
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define SPDRP_DEVICEDESC 0
#define SPDRP_HARDWAREID 1
#define SPDRP_COMPATIBLEIDS 2
#define SPDRP_CLASSGUID 8
#define SPDRP_DRIVER 9
#define SPDRP_FRIENDLYNAME 12
#define DNF_INF_IS_SIGNED 0x2000

/* the devices of the file; an Enumerator (a device instance id or an enumerator such as "PCI") keeps the ones under it */
API devset *SetupDiGetClassDevsW(const GUID *ClassGuid, const WCHAR *Enumerator, void *hwndParent, DWORD Flags)
{
    devset *set = new_set();
    char *filter = from_wide(Enumerator);
    size_t len = strlen(filter);
    int i;
    if (!set) {
        free(filter);
        return INVALID_SET;
    }
    for (i = 0; i < set->ndev; i++) {
        const char *id = set->dev[i].instance ? set->dev[i].instance : "";
        if (len == 0 || strcasecmp(id, filter) == 0 || (strncasecmp(id, filter, len) == 0 && id[len] == '\\'))
            set->member[set->nmember++] = i;
    }
    free(filter);
    return set;
}

API devset *SetupDiCreateDeviceInfoList(const GUID *ClassGuid, void *hwndParent)
{
    devset *set = new_set();
    return set ? set : INVALID_SET;
}

API BOOL SetupDiOpenDeviceInfoW(devset *set, const WCHAR *DeviceInstanceId, void *hwndParent, DWORD OpenFlags, SP_DEVINFO_DATA *DeviceInfoData)
{
    char *id;
    int i;
    if (!set || set == INVALID_SET) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    id = from_wide(DeviceInstanceId);
    i = find_device(set->dev, set->ndev, id);
    free(id);
    if (i < 0) {
        errno = ERROR_NO_SUCH_DEVINST;
        return 0;
    }
    set->member = realloc(set->member, (set->nmember + 1) * sizeof(int));
    set->member[set->nmember++] = i;
    fill_devinfo(set, i, DeviceInfoData);
    return 1;
}

API intptr_t SetupDiEnumDeviceInfo(devset *set, int MemberIndex, SP_DEVINFO_DATA *DeviceInfoData)
{
    if (!set || set == INVALID_SET) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    if (MemberIndex < 0 || MemberIndex >= set->nmember) {
        errno = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    fill_devinfo(set, set->member[MemberIndex], DeviceInfoData);
    return 1;
}

API BOOL SetupDiDestroyDeviceInfoList(devset *set)
{
    if (set && set != INVALID_SET)
        free_set(set);
    return 1;
}

API BOOL SetupDiGetDeviceInstanceIdW(devset *set, SP_DEVINFO_DATA *DeviceInfoData, WCHAR *DeviceInstanceId, int DeviceInstanceIdSize, int *RequiredSize)
{
    device *d = set_device(set, DeviceInfoData);
    int n;
    if (!d)
        return 0;
    n = to_wide(d->instance, DeviceInstanceId, DeviceInstanceIdSize);
    if (RequiredSize)
        *RequiredSize = n;
    if (n > DeviceInstanceIdSize) {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    return 1;
}

/* the description the device file gives the class (the first device of that class that names it) */
API intptr_t SetupDiGetClassDescriptionW(const GUID *ClassGuid, WCHAR *ClassDescription, DWORD ClassDescriptionSize, int *RequiredSize)
{
    device *dev;
    int n = load_devices(&dev), i, found = 0;
    for (i = 0; i < n && !found; i++) {
        GUID g;
        parse_guid(dev[i].klass, &g);
        if (dev[i].classname && memcmp(&g, ClassGuid, sizeof g) == 0) {
            int need = to_wide(dev[i].classname, ClassDescription, (int)ClassDescriptionSize);
            if (RequiredSize)
                *RequiredSize = need;
            found = 1;
        }
    }
    free_devices(dev, n);
    if (!found)
        errno = ERROR_INVALID_DATA;
    return found;
}

/* PropertyRegDataType is passed as IntPtr.Zero and RequiredSize as an int by value: neither is written */
API BOOL SetupDiGetDeviceRegistryPropertyW(devset *set, SP_DEVINFO_DATA *DeviceInfoData, DWORD Property, DWORD *PropertyRegDataType,
    uint8_t *PropertyBuffer, DWORD PropertyBufferSize, int RequiredSize)
{
    device *d = set_device(set, DeviceInfoData);
    const char *value = NULL, *list = NULL, *p;
    WCHAR *out = (WCHAR *)PropertyBuffer;
    int room = (int)(PropertyBufferSize / 2), n = 0;
    if (!d)
        return 0;
    if (room > 0)
        out[0] = 0;
    switch (Property) {
    case SPDRP_DEVICEDESC: value = d->desc; break;
    case SPDRP_FRIENDLYNAME: value = d->name; break;
    case SPDRP_CLASSGUID: value = d->klass; break;
    case SPDRP_DRIVER: value = d->driverkey; break;
    case SPDRP_HARDWAREID: list = d->hardwareid; break;
    case SPDRP_COMPATIBLEIDS: list = d->compatibleid; break;
    }
    if (value && *value)
        return to_wide(value, out, room) <= room || (errno = ERROR_INSUFFICIENT_BUFFER, 0);
    if (!list || !*list) {
        errno = ERROR_INVALID_DATA;
        return 0;
    }
    /* REG_MULTI_SZ: each id ends in a NUL, and the list in one more */
    for (p = list; *p; p += strlen(p) + 1)
        n += to_wide(p, n < room ? out + n : NULL, n < room ? room - n : 0);
    if (n < room)
        out[n] = 0;
    return n + 1 <= room || (errno = ERROR_INSUFFICIENT_BUFFER, 0);
}

API BOOL SetupDiBuildDriverInfoList(devset *set, SP_DEVINFO_DATA *DeviceInfoData, int DriverType)
{
    return set_device(set, DeviceInfoData) != NULL;
}

API BOOL SetupDiDestroyDriverInfoList(devset *set, SP_DEVINFO_DATA *DeviceInfoData, int DriverType)
{
    return 1;
}

static void to_filetime(const char *date, FILETIME *ft)
{
    int y = 1601, m = 1, d = 1;
    long long days;
    uint64_t t;
    if (date)
        sscanf(date, "%d-%d-%d", &y, &m, &d);
    /* days from 1601-01-01 (a proleptic Gregorian count, March-based years) */
    if (m <= 2)
        y--, m += 12;
    days = 365LL * y + y / 4 - y / 100 + y / 400 + (153 * (m - 3) + 2) / 5 + d - 1 - (365LL * 1600 + 400 - 16 + 4 + 306);
    t = (uint64_t)days * 864000000000ULL;
    ft->dwLowDateTime = (uint32_t)t;
    ft->dwHighDateTime = (uint32_t)(t >> 32);
}

/* the device's installed driver, when the file names one; ERROR_NO_MORE_ITEMS (259) ends the list */
API BOOL SetupDiEnumDriverInfoW(devset *set, SP_DEVINFO_DATA *DeviceInfoData, int DriverType, int MemberIndex, SP_DRVINFO_DATA *DriverInfoData)
{
    device *d = set_device(set, DeviceInfoData);
    unsigned int v[4] = { 0, 0, 0, 0 };
    if (!d)
        return 0;
    if (MemberIndex != 0 || !(d->inf || d->driver)) {
        errno = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    DriverInfoData->DriverType = (DWORD)DriverType;
    to_wide(d->driver, DriverInfoData->Description, 256);
    to_wide(d->provider, DriverInfoData->MfgName, 256);
    to_wide(d->provider, DriverInfoData->ProviderName, 256);
    to_filetime(d->date, &DriverInfoData->DriverDate);
    if (d->version)
        sscanf(d->version, "%u.%u.%u.%u", &v[0], &v[1], &v[2], &v[3]);
    DriverInfoData->DriverVersion = (uint64_t)v[0] << 48 | (uint64_t)(v[1] & 0xFFFF) << 32 | (v[2] & 0xFFFF) << 16 | (v[3] & 0xFFFF);
    return 1;
}

/* fills SP_DRVINFO_DETAIL_DATA as its size says: 1584 (natural packing) or 1574 (the Pack=1 _XP twin) */
API BOOL SetupDiGetDriverInfoDetailW(devset *set, SP_DEVINFO_DATA *DeviceInfoData, SP_DRVINFO_DATA *DriverInfoData, void *Detail,
    DWORD DetailSize, DWORD *RequiredSize)
{
    device *d = set_device(set, DeviceInfoData);
    int packed = DetailSize == sizeof(SP_DRVINFO_DETAIL_DATA_XP);
    uint8_t *base = Detail;
    if (!d)
        return 0;
    if (RequiredSize)
        *RequiredSize = (DWORD)(packed ? sizeof(SP_DRVINFO_DETAIL_DATA_XP) : sizeof(SP_DRVINFO_DETAIL_DATA));
    if (DetailSize < sizeof(SP_DRVINFO_DETAIL_DATA_XP)) {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    to_filetime(d->date, (FILETIME *)(base + 4));
    to_wide(d->section, (WCHAR *)(base + (packed ? offsetof(SP_DRVINFO_DETAIL_DATA_XP, SectionName) : offsetof(SP_DRVINFO_DETAIL_DATA, SectionName))), 256);
    to_wide(d->inf, (WCHAR *)(base + (packed ? offsetof(SP_DRVINFO_DETAIL_DATA_XP, InfFileName) : offsetof(SP_DRVINFO_DETAIL_DATA, InfFileName))), 260);
    to_wide(d->driver, (WCHAR *)(base + (packed ? offsetof(SP_DRVINFO_DETAIL_DATA_XP, DrvDescription) : offsetof(SP_DRVINFO_DETAIL_DATA, DrvDescription))), 256);
    to_wide("", (WCHAR *)(base + (packed ? offsetof(SP_DRVINFO_DETAIL_DATA_XP, HardwareID) : offsetof(SP_DRVINFO_DETAIL_DATA, HardwareID))), 1);
    return 1;
}

API BOOL SetupDiGetDriverInstallParamsW(devset *set, SP_DEVINFO_DATA *DeviceInfoData, SP_DRVINFO_DATA *DriverInfoData, SP_DRVINSTALL_PARAMS *Params)
{
    device *d = set_device(set, DeviceInfoData);
    if (!d)
        return 0;
    Params->Rank = (DWORD)d->rank;
    Params->Flags = d->signer && *d->signer ? DNF_INF_IS_SIGNED : 0;
    Params->PrivateData = 0;
    return 1;
}

/* signed when a device of the file has this INF (by file name) and names its signer */
API BOOL SetupVerifyInfFileW(const WCHAR *InfName, SP_ALTPLATFORM_INFO_V2 *AltPlatformInfo, SP_INF_SIGNER_INFO *InfSignerInfo)
{
    char *inf = from_wide(InfName), *name = strrchr(inf, '/') ? strrchr(inf, '/') + 1 : inf;
    device *dev;
    int n = load_devices(&dev), i, ok = 0;
    for (i = 0; i < n && !ok; i++) {
        const char *own = dev[i].inf ? (strrchr(dev[i].inf, '/') ? strrchr(dev[i].inf, '/') + 1 : dev[i].inf) : "";
        if (strcasecmp(own, name) == 0 && dev[i].signer && *dev[i].signer) {
            to_wide("", InfSignerInfo->CatalogFile, 260);
            to_wide(dev[i].signer, InfSignerInfo->DigitalSigner, 260);
            to_wide("", InfSignerInfo->DigitalSignerVersion, 260);
            ok = 1;
        }
    }
    free_devices(dev, n);
    free(inf);
    if (!ok)
        errno = TRUST_E_NOSIGNATURE;
    return ok;
}

API BOOL SetupDiLoadClassIcon(const GUID *ClassGuid, void **LargeIcon, int *MiniIconIndex)
{
    if (LargeIcon)
        *LargeIcon = NULL;
    if (MiniIconIndex)
        *MiniIconIndex = 0;
    errno = ERROR_FILE_NOT_FOUND;
    return 0;
}

API BOOL SetupDiSetClassInstallParamsW(devset *set, SP_DEVINFO_DATA *DeviceInfoData, PropertyChangeParameters *Params, int Size)
{
    if (!set_device(set, DeviceInfoData))
        return 0;
    set->statechange = Params ? Params->StateChange : 0;
    return 1;
}

/* DIF_PROPCHANGE with DICS_ENABLE (the program's enable) is written to the log and succeeds */
API BOOL SetupDiCallClassInstaller(DWORD InstallFunction, devset *set, SP_DEVINFO_DATA *DeviceInfoData)
{
    device *d = set_device(set, DeviceInfoData);
    char what[1100];
    if (!d)
        return 0;
    snprintf(what, sizeof what, "%s function=%u state=%u", d->instance ? d->instance : "", InstallFunction, set->statechange);
    log_call("SetupDiCallClassInstaller", what, "ok");
    return 1;
}
