/* Stand-in for Windows' device API (see devices.h): the device file, the device information sets, UTF-16, the log. */
#define _GNU_SOURCE
#include "devices.h"
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *e;
    while (*s == ' ' || *s == '\t')
        s++;
    e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n'))
        *--e = 0;
    return s;
}

/* appends value to a NUL-separated list ending in an empty string */
static char *add_id(char *list, const char *value)
{
    size_t n = 0, len = strlen(value) + 1;
    if (list)
        while (list[n])
            n += strlen(list + n) + 1;
    list = realloc(list, n + len + 1);
    memcpy(list + n, value, len);
    list[n + len] = 0;
    return list;
}

/* The device file (none named: no devices): "[device]" starts a device, "key = value" lines fill it, '#' at the start of a
   line or after a blank starts a comment. A relative inf path is taken from the device file's folder. */
int load_devices(device **out)
{
    const char *path = getenv("DEVICEAPI_DEVICES");
    char line[2048], *key, *value, *dir, *slash;
    device *dev = NULL, *d = NULL;
    int n = 0;
    FILE *f;

    *out = NULL;
    if (!path || !*path)
        return 0;
    if (!(f = fopen(path, "r"))) {
        errno = ERROR_FILE_NOT_FOUND;
        return -1;
    }
    dir = strdup(path);
    slash = strrchr(dir, '/');
    if (slash)
        slash[1] = 0;
    else
        dir[0] = 0;
    while (fgets(line, sizeof line, f)) {
        if ((value = strstr(line, " #")) || (value = strstr(line, "\t#")))
            *value = 0;
        key = trim(line);
        if (*key == '#' || *key == 0)
            continue;
        if (strcasecmp(key, "[device]") == 0) {
            dev = realloc(dev, (n + 1) * sizeof *dev);
            d = memset(&dev[n++], 0, sizeof *dev);
            continue;
        }
        if (!d || !(value = strchr(key, '=')))
            continue;
        *value = 0;
        key = trim(key);
        value = trim(value + 1);
#define FIELD(name) else if (strcasecmp(key, #name) == 0) { free(d->name); d->name = strdup(value); }
        if (strcasecmp(key, "hardwareid") == 0)
            d->hardwareid = add_id(d->hardwareid, value);
        else if (strcasecmp(key, "compatibleid") == 0)
            d->compatibleid = add_id(d->compatibleid, value);
        else if (strcasecmp(key, "problem") == 0)
            d->problem = atoi(value);
        else if (strcasecmp(key, "rank") == 0)
            d->rank = (int)strtol(value, NULL, 0);
        else if (strcasecmp(key, "class") == 0) {
            free(d->klass);
            d->klass = strdup(value);
        }
        else if (strcasecmp(key, "inf") == 0) {
            free(d->inf);
            d->inf = malloc(strlen(dir) + strlen(value) + 1);
            strcpy(d->inf, value[0] == '/' ? "" : dir);
            strcat(d->inf, value);
        }
        FIELD(classname) FIELD(name) FIELD(desc) FIELD(instance) FIELD(driverkey) FIELD(section) FIELD(driver)
        FIELD(provider) FIELD(version) FIELD(date) FIELD(signer) FIELD(install) FIELD(rollback) FIELD(uninstall)
#undef FIELD
    }
    fclose(f);
    free(dir);
    *out = dev;
    return n;
}

devset *new_set(void)
{
    devset *set = calloc(1, sizeof *set);
    set->ndev = load_devices(&set->dev);
    if (set->ndev < 0) {
        free(set);
        errno = ERROR_FILE_NOT_FOUND;
        return NULL;
    }
    set->member = calloc(set->ndev + 1, sizeof(int));
    return set;
}

void free_devices(device *dev, int n)
{
    int i;
    for (i = 0; i < n; i++) {
        device *d = &dev[i];
        char *fields[] = { d->klass, d->classname, d->name, d->desc, d->instance, d->driverkey, d->hardwareid,
            d->compatibleid, d->inf, d->section, d->driver, d->provider, d->version, d->date, d->signer, d->install,
            d->rollback, d->uninstall };
        size_t k;
        for (k = 0; k < sizeof fields / sizeof *fields; k++)
            free(fields[k]);
    }
    free(dev);
}

void free_set(devset *set)
{
    free_devices(set->dev, set->ndev);
    free(set->member);
    free(set);
}

/* DevInst is the device's place in the file, from 1 */
device *set_device(devset *set, const SP_DEVINFO_DATA *data)
{
    if (!set || set == INVALID_SET) {
        errno = ERROR_INVALID_HANDLE;
        return NULL;
    }
    if (!data || data->DevInst < 1 || (int)data->DevInst > set->ndev) {
        errno = ERROR_NO_SUCH_DEVINST;
        return NULL;
    }
    return &set->dev[data->DevInst - 1];
}

void fill_devinfo(devset *set, int index, SP_DEVINFO_DATA *data)
{
    parse_guid(set->dev[index].klass, &data->ClassGuid);
    data->DevInst = index + 1;
    data->Reserved = 0;
}

int find_device(device *dev, int n, const char *id)
{
    int i;
    for (i = 0; i < n; i++)
        if (dev[i].instance && strcasecmp(dev[i].instance, id) == 0)
            return i;
    return -1;
}

int has_id(const device *d, const char *id, int in_text)
{
    const char *lists[] = { d->hardwareid, d->compatibleid }, *p;
    int k;
    for (k = 0; k < 2; k++)
        for (p = lists[k]; p && *p; p += strlen(p) + 1)
            if (in_text ? strcasestr(id, p) != NULL : strcasecmp(p, id) == 0)
                return 1;
    return 0;
}

void parse_guid(const char *text, GUID *guid)
{
    unsigned int b[8];
    int i;
    memset(guid, 0, sizeof *guid);
    if (text && sscanf(text, "{%8x-%4hx-%4hx-%2x%2x-%2x%2x%2x%2x%2x%2x}", &guid->Data1, &guid->Data2, &guid->Data3,
            &b[0], &b[1], &b[2], &b[3], &b[4], &b[5], &b[6], &b[7]) == 11)
        for (i = 0; i < 8; i++)
            guid->Data4[i] = (uint8_t)b[i];
}

char *from_wide(const WCHAR *text)
{
    size_t n = 0, i;
    char *out, *o;
    while (text && text[n])
        n++;
    o = out = malloc(n * 3 + 1);
    for (i = 0; i < n; i++) {
        uint32_t c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && text[i + 1] >= 0xDC00 && text[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
        if (c < 0x80)
            *o++ = (char)c;
        else if (c < 0x800)
            *o++ = (char)(0xC0 | c >> 6), *o++ = (char)(0x80 | (c & 0x3F));
        else if (c < 0x10000)
            *o++ = (char)(0xE0 | c >> 12), *o++ = (char)(0x80 | (c >> 6 & 0x3F)), *o++ = (char)(0x80 | (c & 0x3F));
        else
            *o++ = (char)(0xF0 | c >> 18), *o++ = (char)(0x80 | (c >> 12 & 0x3F)), *o++ = (char)(0x80 | (c >> 6 & 0x3F)),
            *o++ = (char)(0x80 | (c & 0x3F));
    }
    *o = 0;
    return out;
}

int to_wide(const char *text, WCHAR *buf, int size)
{
    const unsigned char *s = (const unsigned char *)(text ? text : "");
    int n = 0;
    while (*s) {
        uint32_t c = *s++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more == 3 ? 0x07 : more == 2 ? 0x0F : more == 1 ? 0x1F : 0x7F;
        while (more-- && (*s & 0xC0) == 0x80)
            c = c << 6 | (*s++ & 0x3F);
        if (c >= 0x10000) {
            if (n + 1 < size)
                buf[n] = (WCHAR)(0xD800 + ((c - 0x10000) >> 10));
            n++;
            c = 0xDC00 + ((c - 0x10000) & 0x3FF);
        }
        if (n + 1 < size)
            buf[n] = (WCHAR)c;
        n++;
    }
    if (size > 0)
        buf[n < size ? n : size - 1] = 0;
    return n + 1;
}

void log_call(const char *call, const char *what, const char *result)
{
    const char *path = getenv("DEVICEAPI_LOG");
    FILE *f;
    if (path && (f = fopen(path, "a"))) {
        fprintf(f, "%s %s -> %s\n", call, what, result);
        fclose(f);
    }
}

BOOL answer(const char *call, const char *what, const char *result, BOOL *reboot)
{
    int ok = result && (strcasecmp(result, "ok") == 0 || strcasecmp(result, "reboot") == 0);
    log_call(call, what, result ? result : "fail");
    if (reboot)
        *reboot = ok && strcasecmp(result, "reboot") == 0;
    if (!ok)
        errno = ERROR_INSTALL_FAILURE;
    return ok;
}
