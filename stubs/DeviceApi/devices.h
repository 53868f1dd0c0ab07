/* Stand-in for Windows' device API (setupapi.dll, cfgmgr32.dll, newdev.dll, DIFxAPI.dll) as
   src/BelbeRio/DriverLib/SetupAPIDriver.cs declares it: the devices come from a text file named by the
   environment variable DEVICEAPI_DEVICES, the install / roll back / uninstall calls are written to the file
   named by DEVICEAPI_LOG and answered as the device file says. Shared part: types, the device file, the log.
   WCHAR is uint16_t (UTF-16LE, as Mono passes CharSet.Unicode strings), BOOL int32_t, DWORD uint32_t. */
#ifndef DEVICES_H
#define DEVICES_H

#include <stdint.h>
#include <stddef.h>

#define API __attribute__((visibility("default")))   /* built with -fvisibility=hidden: only the API is exported */

typedef uint16_t WCHAR;
typedef int32_t BOOL;
typedef uint32_t DWORD;

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_DATA 13
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_INSTALL_FAILURE 1603
#define ERROR_NO_SUCH_DEVINST ((int)0xE000020B)
#define ERROR_NO_DRIVER_SELECTED ((int)0xE0000203)
#define TRUST_E_NOSIGNATURE ((int)0x800B0100)
#define CR_SUCCESS 0
#define CR_NO_SUCH_DEVINST 13

typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;
typedef struct { uint32_t dwLowDateTime, dwHighDateTime; } FILETIME;

typedef struct { DWORD cbSize; GUID ClassGuid; DWORD DevInst; uintptr_t Reserved; } SP_DEVINFO_DATA;
typedef struct {
    DWORD cbSize, DriverType; uintptr_t Reserved;
    WCHAR Description[256], MfgName[256], ProviderName[256];
    FILETIME DriverDate; uint64_t DriverVersion;
} SP_DRVINFO_DATA;
typedef struct {
    DWORD cbSize; FILETIME InfDate; DWORD CompatIDsOffset, CompatIDsLength; uintptr_t Reserved;
    WCHAR SectionName[256], InfFileName[260], DrvDescription[256], HardwareID[1];
} SP_DRVINFO_DETAIL_DATA;
#pragma pack(push, 1)
typedef struct {
    DWORD cbSize; FILETIME InfDate; DWORD CompatIDsOffset, CompatIDsLength; uintptr_t Reserved;
    WCHAR SectionName[256], InfFileName[260], DrvDescription[256], HardwareID[1];
} SP_DRVINFO_DETAIL_DATA_XP;
#pragma pack(pop)
typedef struct { DWORD cbSize, Rank, Flags; uintptr_t PrivateData; DWORD Reserved; } SP_DRVINSTALL_PARAMS;
typedef struct { DWORD cbSize; WCHAR CatalogFile[260], DigitalSigner[260], DigitalSignerVersion[260]; } SP_INF_SIGNER_INFO;
typedef struct { DWORD cbSize, Platform, MajorVersion, MinorVersion; uint16_t ProcessorArchitecture, Flags; DWORD FirstValidatedMajorVersion, FirstValidatedMinorVersion; } SP_ALTPLATFORM_INFO_V2;
typedef struct { DWORD Size, DiFunction, StateChange, Scope, HwProfile; } PropertyChangeParameters;

/* the sizes Mono marshals SetupAPIDriver's structs with (x86-64 and arm64) */
_Static_assert(sizeof(SP_DEVINFO_DATA) == 32, "SP_DEVINFO_DATA");
_Static_assert(sizeof(SP_DRVINFO_DATA) == 1568, "SP_DRVINFO_DATA");
_Static_assert(sizeof(SP_DRVINFO_DETAIL_DATA) == 1584, "SP_DRVINFO_DETAIL_DATA");
_Static_assert(offsetof(SP_DRVINFO_DETAIL_DATA, SectionName) == 32 && offsetof(SP_DRVINFO_DETAIL_DATA, InfFileName) == 544
    && offsetof(SP_DRVINFO_DETAIL_DATA, DrvDescription) == 1064, "SP_DRVINFO_DETAIL_DATA fields");
_Static_assert(sizeof(SP_DRVINFO_DETAIL_DATA_XP) == 1574, "SP_DRVINFO_DETAIL_DATA_XP");
_Static_assert(sizeof(SP_DRVINSTALL_PARAMS) == 32, "SP_DRVINSTALL_PARAMS");
_Static_assert(sizeof(SP_INF_SIGNER_INFO) == 1564, "SP_INF_SIGNER_INFO");
_Static_assert(sizeof(SP_ALTPLATFORM_INFO_V2) == 28, "SP_ALTPLATFORM_INFO_V2");
_Static_assert(sizeof(PropertyChangeParameters) == 20, "PropertyChangeParameters");

/* one [device] block of the device file; hardwareid / compatibleid are NUL-separated lists ending in an empty string */
typedef struct {
    char *klass, *classname, *name, *desc, *instance, *driverkey;
    char *hardwareid, *compatibleid;
    int problem;
    char *inf, *section, *driver, *provider, *version, *date, *signer;
    int rank;
    char *install, *rollback, *uninstall;
} device;

/* a device information set: the devices of the file and the ones the set holds (indexes into them) */
typedef struct {
    device *dev; int ndev;
    int *member; int nmember;
    DWORD statechange;
} devset;

#define INVALID_SET ((devset *)(intptr_t)-1)    /* INVALID_HANDLE_VALUE */
#define ERROR_INVALID_HANDLE 6

int load_devices(device **out);          /* reads DEVICEAPI_DEVICES anew (unset: no devices); -1 when it can't be read */
void free_devices(device *dev, int n);
devset *new_set(void);                   /* NULL when the file can't be read */
void free_set(devset *set);
device *set_device(devset *set, const SP_DEVINFO_DATA *data);
void fill_devinfo(devset *set, int index, SP_DEVINFO_DATA *data);
int find_device(device *dev, int n, const char *id);    /* by instance id, -1 if none */
int has_id(const device *d, const char *id, int in_text); /* a hardware or compatible id of the device (in_text: named in id) */
void parse_guid(const char *text, GUID *guid);

char *from_wide(const WCHAR *text);                       /* UTF-16 to a malloc'd UTF-8 string ("" for NULL) */
int to_wide(const char *text, WCHAR *buf, int size);      /* into buf (size WCHARs, NUL-ended); returns WCHARs needed */

/* writes "<call> <what> -> <answer>" to DEVICEAPI_LOG and returns the answer as a BOOL: "ok" and "reboot" succeed
   (*reboot set for "reboot"), anything else fails with errno ERROR_INSTALL_FAILURE */
BOOL answer(const char *call, const char *what, const char *result, BOOL *reboot);
void log_call(const char *call, const char *what, const char *result);

#endif
