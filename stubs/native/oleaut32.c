/* Stand-in for OleCreatePropertyFrame of Windows' oleaut32.dll, which shows a filter's OLE
   property sheet (modal). There is no such dialog on Linux: this prints the caption and the number
   of property pages asked for to stdout and returns S_OK as if the user had closed the sheet. */
#include <stdint.h>
#include <stdio.h>

/* Writes a NUL-terminated UTF-16 string as UTF-8. */
static void put_utf16(const uint16_t *s)
{
    for (; s && *s; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
        if (c < 0x80) putchar(c);
        else if (c < 0x800) { putchar(0xC0 | c >> 6); putchar(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { putchar(0xE0 | c >> 12); putchar(0x80 | (c >> 6 & 0x3F)); putchar(0x80 | (c & 0x3F)); }
        else { putchar(0xF0 | c >> 18); putchar(0x80 | (c >> 12 & 0x3F)); putchar(0x80 | (c >> 6 & 0x3F)); putchar(0x80 | (c & 0x3F)); }
    }
}

int OleCreatePropertyFrame(void *hwndOwner, int x, int y, const uint16_t *lpszCaption, int cObjects,
                           void **ppUnk, int cPages, const void *pPageClsID, int lcid, int dwReserved,
                           void *pvReserved)
{
    printf("OleCreatePropertyFrame: property sheet \"");
    put_utf16(lpszCaption);
    printf("\", %d page(s), %d object(s)\n", cPages, cObjects);
    fflush(stdout);
    return 0; /* S_OK */
}
