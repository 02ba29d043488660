/*
 * Stand-in for the native paimport.dll behind PAImportWrapper (010), built as libpaimport.so for
 * Mono. The real library decrypts a password-protected project file into XML; this one decrypts
 * nothing: it reads a plain project file (the XML itself, see the README), checks the password it
 * is given against the password attribute of the file's <project> element, compared as written,
 * and hands the file's text back as the XML.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { Success = 0, InvalidFileStream = 1, InvalidFileFormat = 2, DecryptionError = 3, None = 4 };

typedef struct
{
    int result;
    char *data;
} pa_handle;

static pa_handle *finish(pa_handle *h, int result)
{
    h->result = result;
    if (result != Success)
    {
        free(h->data);
        h->data = NULL;
    }
    return h;
}

void *paConvertProjectFileToXml(const char *filename, const char *pwd)
{
    pa_handle *h = calloc(1, sizeof *h);
    FILE *f = fopen(filename, "rb");
    if (f == NULL)
    {
        return finish(h, InvalidFileStream);
    }

    long size = fseek(f, 0, SEEK_END) == 0 ? ftell(f) : -1;
    if (size < 0)
    {
        fclose(f);
        return finish(h, InvalidFileStream);
    }

    rewind(f);
    h->data = malloc(size + 1);
    h->data[fread(h->data, 1, size, f)] = '\0';
    fclose(f);

    char *tag = strstr(h->data, "<project");
    char *end = tag == NULL ? NULL : strchr(tag, '>');
    if (end == NULL)
    {
        return finish(h, InvalidFileFormat);
    }

    /* A project without a password attribute opens with the empty password. */
    char *stored = strstr(tag, "password=\"");
    size_t length = 0;
    if (stored != NULL && stored < end)
    {
        stored += strlen("password=\"");
        length = strcspn(stored, "\"");
    }
    if (strlen(pwd) != length || (length > 0 && strncmp(stored, pwd, length) != 0))
    {
        return finish(h, DecryptionError);
    }

    return finish(h, Success);
}

int paGetResult(void *handle)
{
    return handle == NULL ? None : ((pa_handle *)handle)->result;
}

const char *paGetData(void *handle)
{
    return handle == NULL ? NULL : ((pa_handle *)handle)->data;
}

void paFree(void *handle)
{
    if (handle != NULL)
    {
        free(((pa_handle *)handle)->data);
        free(handle);
    }
}
