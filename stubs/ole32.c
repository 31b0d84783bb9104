/*
 * Stand-in for ole32.dll's CoCreateInstance and the Windows desktop wallpaper COM object
 * (CLSID_DesktopWallpaper, IDesktopWallpaper), built as libole32.so for Mono on Linux.
 * The desktop is a list of monitors read from DESKTOP_MONITORS ("1920x1080,0x0": one
 * width x height a monitor, side by side; one 1920x1080 monitor when unset). Each monitor
 * keeps the wallpaper set on it for as long as the process lives.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HRESULT;
typedef uint16_t WCHAR;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
typedef struct { int32_t left, top, right, bottom; } RECT;

#define S_OK ((HRESULT)0)
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_POINTER ((HRESULT)0x80004003)
#define E_OUTOFMEMORY ((HRESULT)0x8007000E)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)
#define MAX_MONITORS 16

static const GUID CLSID_DesktopWallpaper =
    { 0xC2CF3110, 0x460E, 0x4FC1, { 0xB9, 0xD0, 0x8A, 0x1C, 0x0C, 0x9C, 0xC4, 0xBD } };
static const GUID IID_IUnknown =
    { 0x00000000, 0x0000, 0x0000, { 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46 } };
static const GUID IID_IDesktopWallpaper =
    { 0xB92B56A9, 0x8B55, 0x4E14, { 0x9A, 0x89, 0x01, 0x99, 0xBB, 0xB6, 0xF9, 0x3B } };

static int monitor_count;
static RECT monitors[MAX_MONITORS];
static WCHAR *wallpapers[MAX_MONITORS];
static int position;

typedef struct Wallpaper { const void **vtable; int refs; } Wallpaper;

static void read_monitors(void)
{
    const char *spec = getenv("DESKTOP_MONITORS");
    int left = 0;
    monitor_count = 0;
    if (spec == NULL || *spec == '\0')
    {
        spec = "1920x1080";
    }
    while (*spec != '\0' && monitor_count < MAX_MONITORS)
    {
        int width = 0, height = 0;
        sscanf(spec, "%dx%d", &width, &height);
        RECT rect = { left, 0, left + width, height };
        monitors[monitor_count++] = rect;
        left += width;
        const char *comma = strchr(spec, ',');
        if (comma == NULL)
        {
            break;
        }
        spec = comma + 1;
    }
}

static size_t length_of(const WCHAR *text)
{
    size_t length = 0;
    while (text[length] != 0)
    {
        length++;
    }
    return length;
}

static char *to_utf8(const WCHAR *text)
{
    size_t length = length_of(text);
    char *out = malloc(length * 3 + 1), *end = out;
    for (size_t i = 0; i < length; i++)
    {
        uint32_t c = text[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < length)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (text[++i] - 0xDC00);
        }
        if (c < 0x80) { *end++ = (char)c; }
        else if (c < 0x800) { *end++ = (char)(0xC0 | c >> 6); *end++ = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { *end++ = (char)(0xE0 | c >> 12); *end++ = (char)(0x80 | (c >> 6 & 0x3F)); *end++ = (char)(0x80 | (c & 0x3F)); }
        else { *end++ = (char)(0xF0 | c >> 18); *end++ = (char)(0x80 | (c >> 12 & 0x3F)); *end++ = (char)(0x80 | (c >> 6 & 0x3F)); *end++ = (char)(0x80 | (c & 0x3F)); }
    }
    *end = '\0';
    return out;
}

/* A malloc'd copy of a UTF-16 string: Mono frees a returned one with free. */
static WCHAR *copy(const WCHAR *text)
{
    size_t length = length_of(text);
    return memcpy(malloc((length + 1) * sizeof(WCHAR)), text, (length + 1) * sizeof(WCHAR));
}

/* \\?\DISPLAY#STUB#n, for the monitor at index n - 1, as UTF-16. */
static void device_path(int index, WCHAR *out)
{
    char path[32];
    int length = snprintf(path, sizeof path, "\\\\?\\DISPLAY#STUB#%d", index + 1);
    for (int i = 0; i <= length; i++)
    {
        out[i] = (WCHAR)path[i];
    }
}

/* The monitor's index for its device path, or -1. */
static int find_monitor(const WCHAR *monitor_id)
{
    WCHAR path[32];
    for (int i = 0; i < monitor_count; i++)
    {
        device_path(i, path);
        int same = 0;
        while (path[same] != 0 && path[same] == monitor_id[same])
        {
            same++;
        }
        if (path[same] == monitor_id[same])
        {
            return i;
        }
    }
    return -1;
}

static int same_guid(const GUID *a, const GUID *b)
{
    return memcmp(a, b, sizeof(GUID)) == 0;
}

static uint32_t add_ref(Wallpaper *self)
{
    return (uint32_t)++self->refs;
}

static uint32_t release(Wallpaper *self)
{
    int refs = --self->refs;
    if (refs == 0)
    {
        free(self);
    }
    return (uint32_t)refs;
}

static HRESULT query_interface(Wallpaper *self, const GUID *iid, void **out)
{
    if (out == NULL)
    {
        return E_POINTER;
    }
    if (!same_guid(iid, &IID_IUnknown) && !same_guid(iid, &IID_IDesktopWallpaper))
    {
        *out = NULL;
        return E_NOINTERFACE;
    }
    add_ref(self);
    *out = self;
    return S_OK;
}

static HRESULT set_wallpaper(Wallpaper *self, const WCHAR *monitor_id, const WCHAR *path)
{
    int index = monitor_id == NULL ? -1 : find_monitor(monitor_id);
    if (path == NULL || (monitor_id != NULL && index < 0))
    {
        return E_INVALIDARG;
    }
    for (int i = 0; i < monitor_count; i++)
    {
        if (index < 0 || i == index)
        {
            free(wallpapers[i]);
            wallpapers[i] = copy(path);
        }
    }
    char *image = to_utf8(path), *id = monitor_id == NULL ? NULL : to_utf8(monitor_id);
    fprintf(stderr, "IDesktopWallpaper::SetWallpaper %s: %s\n", id == NULL ? "all monitors" : id, image);
    free(image);
    free(id);
    return S_OK;
}

static HRESULT get_wallpaper(Wallpaper *self, const WCHAR *monitor_id, WCHAR **out)
{
    static const WCHAR none[] = { 0 };
    int index = monitor_id == NULL ? -1 : find_monitor(monitor_id);
    if (index < 0)
    {
        return E_INVALIDARG;
    }
    *out = copy(wallpapers[index] == NULL ? none : wallpapers[index]);
    return S_OK;
}

static HRESULT get_monitor_device_path_at(Wallpaper *self, uint32_t index, WCHAR **out)
{
    WCHAR path[32];
    if (index >= (uint32_t)monitor_count)
    {
        return E_INVALIDARG;
    }
    device_path((int)index, path);
    *out = copy(path);
    return S_OK;
}

static HRESULT get_monitor_device_path_count(Wallpaper *self, uint32_t *out)
{
    *out = (uint32_t)monitor_count;
    return S_OK;
}

static HRESULT get_monitor_rect(Wallpaper *self, const WCHAR *monitor_id, RECT *out)
{
    int index = monitor_id == NULL ? -1 : find_monitor(monitor_id);
    if (index < 0)
    {
        return E_INVALIDARG;
    }
    *out = monitors[index];
    return S_OK;
}

static HRESULT not_implemented(void)
{
    return E_NOTIMPL;
}

static HRESULT set_position(Wallpaper *self, int value)
{
    position = value;
    return S_OK;
}

/* IUnknown, then IDesktopWallpaper's slots in Program.cs's order up to SetPosition, the last one it calls. */
static const void *vtable[] = {
    query_interface, add_ref, release,
    set_wallpaper, get_wallpaper, get_monitor_device_path_at, get_monitor_device_path_count,
    get_monitor_rect, not_implemented /* SetBackgroundColor */, not_implemented /* GetBackgroundColor */,
    set_position,
};

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **out)
{
    if (!same_guid(clsid, &CLSID_DesktopWallpaper))
    {
        return REGDB_E_CLASSNOTREG;
    }
    Wallpaper *self = malloc(sizeof(Wallpaper));
    if (self == NULL)
    {
        return E_OUTOFMEMORY;
    }
    self->vtable = vtable;
    self->refs = 1;
    read_monitors();
    HRESULT result = query_interface(self, iid, out);
    release(self);
    return result;
}
