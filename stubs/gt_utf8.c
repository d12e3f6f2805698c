/*
 * Part of the two native stand-ins (stubs/GTVideoEditor, stubs/GTDVDHelper), built into both:
 * the UTF-16 strings the program hands over, as UTF-8. Internal to each library.
 */
#include <stdint.h>
#include <stdlib.h>

/* malloc'd UTF-8 copy; NULL for NULL. A lone surrogate becomes U+FFFD. */
__attribute__((visibility("hidden"))) char *gt_utf8(const uint16_t *w)
{
    size_t n = 0, i, o = 0;
    char *s;
    if (!w)
        return NULL;
    while (w[n])
        n++;
    s = malloc(n * 3 + 1);
    if (!s)
        return NULL;
    for (i = 0; i < n; i++) {
        uint32_t c = w[i];
        if (c >= 0xD800 && c <= 0xDBFF && i + 1 < n && w[i + 1] >= 0xDC00 && w[i + 1] <= 0xDFFF) {
            c = 0x10000 + ((c - 0xD800) << 10) + (w[i + 1] - 0xDC00);
            i++;
        } else if (c >= 0xD800 && c <= 0xDFFF) {
            c = 0xFFFD;
        }
        if (c < 0x80) {
            s[o++] = (char)c;
        } else if (c < 0x800) {
            s[o++] = (char)(0xC0 | (c >> 6));
            s[o++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            s[o++] = (char)(0xE0 | (c >> 12));
            s[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            s[o++] = (char)(0x80 | (c & 0x3F));
        } else {
            s[o++] = (char)(0xF0 | (c >> 18));
            s[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
            s[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            s[o++] = (char)(0x80 | (c & 0x3F));
        }
    }
    s[o] = 0;
    return s;
}
