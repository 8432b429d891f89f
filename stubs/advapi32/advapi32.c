/*
 * Stand-in for the Windows Credential Manager of advapi32.dll, built as libadvapi32.so on machines
 * that are not Windows. It exports CredWriteW, CredReadW, CredDeleteW and CredFree with the Windows
 * signatures that CredentialManagerHelper declares: UTF-16 strings and the 64-bit CREDENTIALW layout.
 *
 * Entries are kept as one file each, keyed by type and target name, in the folder named by the
 * environment variable ADVAPI32_CREDENTIALS, else in ~/.advapi32-credentials. A file holds the
 * persist value, the user name's length, the blob's size, then the user name and the blob.
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef uint16_t WCHAR;
typedef uint32_t DWORD;
typedef int BOOL;

typedef struct
{
    DWORD dwLowDateTime;
    DWORD dwHighDateTime;
} FILETIME;

typedef struct
{
    DWORD Flags;
    DWORD Type;
    WCHAR *TargetName;
    WCHAR *Comment;
    FILETIME LastWritten;
    DWORD CredentialBlobSize;
    uint8_t *CredentialBlob;
    DWORD Persist;
    DWORD AttributeCount;
    void *Attributes;
    WCHAR *TargetAlias;
    WCHAR *UserName;
} CREDENTIALW;

static size_t wide_length(const WCHAR *text)
{
    size_t length = 0;
    while (text && text[length])
        length++;
    return length;
}

/* The entry's file: the store folder, the type, then the target name's UTF-16 units in hex. */
static char *entry_path(const WCHAR *target, DWORD type, int create_folder)
{
    const char *folder = getenv("ADVAPI32_CREDENTIALS");
    char *path;
    int end = folder ? asprintf(&path, "%s/", folder) : asprintf(&path, "%s/.advapi32-credentials/", getenv("HOME"));
    for (int i = 1; create_folder && i < end; i++)
    {
        if (path[i] != '/')
            continue;
        path[i] = '\0';
        mkdir(path, 0700);
        path[i] = '/';
    }

    size_t length = wide_length(target);
    path = realloc(path, end + 16 + 4 * length);
    char *name = path + end + sprintf(path + end, "%u_", type);
    for (size_t i = 0; i < length; i++)
        name += sprintf(name, "%04x", target[i]);
    return path;
}

BOOL CredWriteW(const CREDENTIALW *credential, DWORD flags)
{
    char *path = entry_path(credential->TargetName, credential->Type, 1);
    FILE *file = fopen(path, "wb");
    free(path);
    if (!file)
        return 0;

    DWORD head[3] = { credential->Persist, (DWORD)wide_length(credential->UserName), credential->CredentialBlobSize };
    int written = fwrite(head, sizeof head, 1, file) == 1
        && (!head[1] || fwrite(credential->UserName, sizeof(WCHAR), head[1], file) == head[1])
        && (!head[2] || fwrite(credential->CredentialBlob, 1, head[2], file) == head[2]);
    return fclose(file) == 0 && written;
}

/* The structure, its strings and its blob are returned in one block, which CredFree releases. */
BOOL CredReadW(const WCHAR *target, DWORD type, DWORD flags, CREDENTIALW **credential)
{
    char *path = entry_path(target, type, 0);
    FILE *file = fopen(path, "rb");
    free(path);
    *credential = NULL;
    if (!file)
        return 0;

    DWORD head[3];
    size_t target_units = wide_length(target) + 1;
    CREDENTIALW *read = NULL;
    if (fread(head, sizeof head, 1, file) == 1
        && (read = calloc(1, sizeof *read + (target_units + head[1] + 1) * sizeof(WCHAR) + head[2])))
    {
        read->Type = type;
        read->Persist = head[0];
        read->CredentialBlobSize = head[2];
        read->TargetName = (WCHAR *)(read + 1);
        memcpy(read->TargetName, target, target_units * sizeof(WCHAR));
        read->UserName = read->TargetName + target_units;
        read->CredentialBlob = (uint8_t *)(read->UserName + head[1] + 1);
        if (fread(read->UserName, sizeof(WCHAR), head[1], file) != head[1]
            || fread(read->CredentialBlob, 1, head[2], file) != head[2])
        {
            free(read);
            read = NULL;
        }
    }
    fclose(file);
    *credential = read;
    return read != NULL;
}

BOOL CredDeleteW(const WCHAR *target, DWORD type, DWORD flags)
{
    char *path = entry_path(target, type, 0);
    int removed = remove(path) == 0;
    free(path);
    return removed;
}

void CredFree(void *buffer)
{
    free(buffer);
}
