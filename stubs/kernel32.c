/*
 * Stand-in for the Windows profile API (kernel32's GetPrivateProfileString) on systems that
 * lack it, such as Mono on Linux. Built as libkernel32.so beside the program, where
 * DllImport("kernel32") finds it. Only the entry that the program calls is here.
 *
 * The INI file is read at each call. Section and key names match case-insensitively, the value
 * is trimmed, and a missing file, section or key gives the default. At most size-1 characters
 * are copied, then a NUL; the number copied is returned. A backslash in the path is taken as a
 * path separator.
 */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

static int copy_out(const char *value, char *retVal, int size)
{
    int n = (int)strlen(value);
    if (n > size - 1)
        n = size - 1;
    memcpy(retVal, value, n);
    retVal[n] = '\0';
    return n;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *retVal, int size, const char *filePath)
{
    char path[4096], line[4096];
    char *p, *text, *eq;
    int in_section = 0;
    FILE *file;

    strncpy(path, filePath, sizeof path - 1);
    path[sizeof path - 1] = '\0';
    for (p = path; *p; p++)
        if (*p == '\\')
            *p = '/';

    file = fopen(path, "r");
    if (file == NULL)
        return copy_out(def, retVal, size);

    while (fgets(line, sizeof line, file) != NULL) {
        text = trim(line);
        if (*text == '[') {
            p = strchr(text, ']');
            if (p != NULL)
                *p = '\0';
            in_section = strcasecmp(trim(text + 1), section) == 0;
        } else if (in_section && (eq = strchr(text, '=')) != NULL) {
            *eq = '\0';
            if (strcasecmp(trim(text), key) == 0) {
                fclose(file);
                return copy_out(trim(eq + 1), retVal, size);
            }
        }
    }
    fclose(file);
    return copy_out(def, retVal, size);
}
