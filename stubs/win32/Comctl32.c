/*
 * Stand-in for the Windows DLL Comctl32.dll, so that APIsComctl32.GetMajorVersion runs under
 * Mono (built as libComctl32.so). DllGetVersion reports version 6.0, as the comctl32 of a
 * themed Windows does.
 */
#include <stdint.h>

#define E_INVALIDARG ((int)0x80070057)
#define DLLVER_PLATFORM_WINDOWS 1

typedef struct {
    unsigned cbSize, dwMajorVersion, dwMinorVersion, dwBuildNumber, dwPlatformID;
} DLLVERSIONINFO;

typedef struct {
    DLLVERSIONINFO info1;
    unsigned dwFlags;
    uint64_t ullVersion;
} DLLVERSIONINFO2;

int DllGetVersion(DLLVERSIONINFO2 *pdvi)
{
    if (pdvi->info1.cbSize != sizeof(DLLVERSIONINFO) && pdvi->info1.cbSize != sizeof(DLLVERSIONINFO2))
        return E_INVALIDARG;
    pdvi->info1.dwMajorVersion = 6;
    pdvi->info1.dwMinorVersion = 0;
    pdvi->info1.dwBuildNumber = 0;
    pdvi->info1.dwPlatformID = DLLVER_PLATFORM_WINDOWS;
    if (pdvi->info1.cbSize == sizeof(DLLVERSIONINFO2)) {
        pdvi->dwFlags = 0;
        pdvi->ullVersion = (uint64_t)6 << 48;
    }
    return 0;
}
