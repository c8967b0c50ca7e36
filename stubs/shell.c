/* Stand-in for the Windows shell's icon calls: SHGetFileInfo (Shell32.dll) and DestroyIcon (User32.dll),
 * built as libShell32.so and libUser32.so. Under Mono an HICON is a libgdiplus image, so the icon handed
 * back is a blank 32-bit ARGB bitmap, 16x16 for SHGFI_SMALLICON and 32x32 otherwise: the shell's art is
 * not rebuilt. */
#include <stdint.h>

typedef struct { uint32_t GdiplusVersion; void *DebugEventCallback; int SuppressBackgroundThread; int SuppressExternalCodecs; } GdiplusStartupInput;
int GdiplusStartup(uintptr_t *token, const GdiplusStartupInput *input, void *output);
int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
int GdipDisposeImage(void *image);

#define SHGFI_SMALLICON 0x1
#define PixelFormat32bppARGB 0x26200A

typedef struct { void *hIcon; /* the rest of SHFILEINFO is left as it is */ } SHFILEINFO;

void *SHGetFileInfo(const char *pszPath, uint32_t dwFileAttributes, SHFILEINFO *psfi, uint32_t cbSizeFileInfo, uint32_t uFlags)
{
    static uintptr_t token;
    GdiplusStartupInput input = { 1, 0, 0, 0 };
    int size = (uFlags & SHGFI_SMALLICON) ? 16 : 32;
    if (!token && GdiplusStartup(&token, &input, 0) != 0)
        return 0;
    if (GdipCreateBitmapFromScan0(size, size, 0, PixelFormat32bppARGB, 0, &psfi->hIcon) != 0)
        return 0;
    return (void *)1;
}

int DestroyIcon(void *hIcon)
{
    return GdipDisposeImage(hIcon) == 0;
}
