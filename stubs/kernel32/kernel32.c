/*
 * Stand-in for the five Windows kernel32 INI-file functions that IxvaLix.RegistryData declares
 * (GetPrivateProfileString, GetPrivateProfileInt, GetPrivateProfileSection,
 * GetPrivateProfileSectionNames, WritePrivateProfileString), so that the settings store runs under
 * Mono on Linux. IxvaLix.csproj builds it with gcc into libkernel32.so beside the assemblies.
 * Section and key names match case-insensitively, backslashes in file names are folders, and a
 * missing file reads as empty, as on Windows.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Reads the whole file, or returns NULL when it can't be read. */
static char *load(const char *fileName, char *path, size_t size)
{
    size_t i;
    for (i = 0; fileName[i] != 0 && i < size - 1; i++)
        path[i] = fileName[i] == '\\' ? '/' : fileName[i];
    path[i] = 0;

    FILE *f = fopen(path, "rb");
    if (f == NULL)
        return NULL;
    fseek(f, 0, SEEK_END);
    long length = ftell(f);
    rewind(f);
    char *text = malloc(length + 1);
    text[fread(text, 1, length, f)] = 0;
    fclose(f);
    return text;
}

static char *trim(char *s)
{
    char *end = s + strlen(s);
    while (isspace((unsigned char)*s))
        s++;
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = 0;
    return s;
}

/*
 * Copies the line that starts at *pos into buf and moves *pos to the next line. Returns '[' with
 * the section's name, '=' with a key and its value, or 0 for any other line (0 too at the end).
 */
static int next_line(const char **pos, char *buf, size_t size, char **name, char **value)
{
    const char *line = *pos;
    if (*line == 0)
        return 0;
    const char *end = strchr(line, '\n');
    *pos = end != NULL ? end + 1 : line + strlen(line);
    size_t length = (size_t)(*pos - line) < size ? (size_t)(*pos - line) : size - 1;
    memcpy(buf, line, length);
    buf[length] = 0;

    char *text = trim(buf);
    char *mark;
    if (*text == '[' && (mark = strchr(text, ']')) != NULL) {
        *mark = 0;
        *name = trim(text + 1);
        return '[';
    }
    if (*text != ';' && (mark = strchr(text, '=')) != NULL) {
        *mark = 0;
        *name = trim(text);
        *value = trim(mark + 1);
        return '=';
    }
    return ' ';
}

/* Looks up a key; returns its value in buf, or NULL when the file, section or key is missing. */
static char *find(const char *section, const char *key, const char *fileName, char *buf, size_t size)
{
    char path[4096];
    char *text = load(fileName, path, sizeof path);
    char *name, *value, *found = NULL;
    int kind, inSection = 0;
    for (const char *pos = text != NULL ? text : ""; found == NULL && (kind = next_line(&pos, buf, size, &name, &value)) != 0;) {
        if (kind == '[')
            inSection = strcasecmp(name, section) == 0;
        else if (kind == '=' && inSection && strcasecmp(name, key) == 0)
            found = value;
    }
    free(text);
    return found;
}

/* Appends s and its terminator to a "A\0B\0\0" list; sets *full when the rest does not fit. */
static unsigned put(char *list, unsigned size, unsigned length, const char *s, int *full)
{
    size_t n = strlen(s) + 1;
    if (*full || length + n > size - 1) {
        *full = 1;
        return length;
    }
    memcpy(list + length, s, n);
    return length + n;
}

/* Closes a list: the count without the final terminator, or size - 2 when it was cut short. */
static unsigned end_list(char *list, unsigned size, unsigned length, int full)
{
    if (full) {
        list[size - 2] = list[size - 1] = 0;
        return size - 2;
    }
    list[length] = 0;
    if (length + 1 < size)
        list[length + 1] = 0;
    return length;
}

int GetPrivateProfileString(const char *section, const char *key, const char *defaultValue,
                            char *returned, int size, const char *fileName)
{
    char line[4096];
    const char *value = find(section, key, fileName, line, sizeof line);
    if (value == NULL)
        value = defaultValue != NULL ? defaultValue : "";
    if (size <= 0)
        return 0;
    int length = (int)strlen(value) < size - 1 ? (int)strlen(value) : size - 1;
    memcpy(returned, value, length);
    returned[length] = 0;
    return length;
}

int GetPrivateProfileInt(const char *section, const char *key, int defaultValue, const char *fileName)
{
    char line[4096];
    const char *value = find(section, key, fileName, line, sizeof line);
    return value != NULL ? (int)strtol(value, NULL, 10) : defaultValue;
}

/* Fills list with the section's "key=value" entries. */
unsigned GetPrivateProfileSection(const char *section, char *list, unsigned size, const char *fileName)
{
    char path[4096], line[4096], entry[4096];
    char *text = load(fileName, path, sizeof path);
    char *name, *value;
    unsigned length = 0;
    int kind, inSection = 0, full = 0;
    for (const char *pos = text != NULL ? text : ""; (kind = next_line(&pos, line, sizeof line, &name, &value)) != 0;) {
        if (kind == '[') {
            inSection = strcasecmp(name, section) == 0;
        } else if (kind == '=' && inSection) {
            snprintf(entry, sizeof entry, "%s=%s", name, value);
            length = put(list, size, length, entry, &full);
        }
    }
    free(text);
    return end_list(list, size, length, full);
}

unsigned GetPrivateProfileSectionNames(char *list, unsigned size, const char *fileName)
{
    char path[4096], line[4096];
    char *text = load(fileName, path, sizeof path);
    char *name, *value;
    unsigned length = 0;
    int kind, full = 0;
    for (const char *pos = text != NULL ? text : ""; (kind = next_line(&pos, line, sizeof line, &name, &value)) != 0;) {
        if (kind == '[')
            length = put(list, size, length, name, &full);
    }
    free(text);
    return end_list(list, size, length, full);
}

/* Sets the key to the value, adding the file, the section or the key as needed. */
long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *fileName)
{
    char path[4096], line[4096];
    char *text = load(fileName, path, sizeof path);
    const char *pos = text != NULL ? text : "";
    FILE *f = fopen(path, "wb");
    if (f == NULL) {
        free(text);
        return 0;
    }
    char *name, *unused;
    int kind, inSection = 0, done = 0;
    for (const char *start = pos; (kind = next_line(&pos, line, sizeof line, &name, &unused)) != 0; start = pos) {
        if (kind == '[' && inSection && !done) {
            fprintf(f, "%s=%s\n", key, value);
            done = 1;
        }
        if (kind == '[') {
            inSection = strcasecmp(name, section) == 0;
        } else if (kind == '=' && inSection && !done && strcasecmp(name, key) == 0) {
            fprintf(f, "%s=%s\n", key, value);
            done = 1;
            continue;
        }
        fwrite(start, 1, pos - start, f);
        if (pos[-1] != '\n')
            fputc('\n', f);
    }
    if (!done && !inSection)
        fprintf(f, "[%s]\n", section);
    if (!done)
        fprintf(f, "%s=%s\n", key, value);
    free(text);
    return fclose(f) == 0;
}
