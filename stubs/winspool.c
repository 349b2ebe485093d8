/* Stands in for the Windows print spooler (winspool.drv) off Windows: the four calls that
   CreatePrinters binds, over a plain text file named by WINSPOOL_PRINTERS. One printer a line,
   five fields separated by tabs: printer name, port name, attributes (hexadecimal),
   DeviceNotSelectedTimeout and TransmissionRetryTimeout (decimal). A handle is the printer's name. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int BOOL;
typedef unsigned int DWORD;
typedef void *HANDLE;

typedef struct
{
    char *pPrinterName;
    char *pPortName;
    DWORD Attributes;
    DWORD DeviceNotSelectedTimeout;
    DWORD TransmissionRetryTimeout;
} PRINTER_INFO_5A;

typedef struct
{
    char name[256];
    char port[256];
    PRINTER_INFO_5A info;
} PRINTER;

static int parse_line(const char *line, PRINTER *p)
{
    return sscanf(line, "%255[^\t]\t%255[^\t]\t%x\t%u\t%u", p->name, p->port, &p->info.Attributes,
                  &p->info.DeviceNotSelectedTimeout, &p->info.TransmissionRetryTimeout) == 5;
}

static int find_printer(const char *name, PRINTER *p)
{
    const char *path = getenv("WINSPOOL_PRINTERS");
    FILE *f = path ? fopen(path, "r") : NULL;
    char line[1024];
    int found = 0;
    if (!f)
        return 0;
    while (!found && fgets(line, sizeof line, f))
        found = parse_line(line, p) && strcmp(p->name, name) == 0;
    fclose(f);
    return found;
}

BOOL OpenPrinterA(char *pPrinterName, HANDLE *phPrinter, void *pDefault)
{
    PRINTER p;
    if (!pPrinterName || !find_printer(pPrinterName, &p))
        return 0;
    *phPrinter = strdup(pPrinterName);
    return 1;
}

BOOL GetPrinterA(HANDLE hPrinter, DWORD Level, unsigned char *pPrinter, DWORD cbBuf, DWORD *pcbNeeded)
{
    PRINTER p;
    size_t name_size, port_size;
    char *strings;
    if (!hPrinter || Level != 5 || !find_printer(hPrinter, &p))
        return 0;
    name_size = strlen(p.name) + 1;
    port_size = strlen(p.port) + 1;
    *pcbNeeded = sizeof(PRINTER_INFO_5A) + name_size + port_size;
    if (cbBuf < *pcbNeeded)
        return 0;
    strings = (char *)pPrinter + sizeof(PRINTER_INFO_5A);
    p.info.pPrinterName = memcpy(strings, p.name, name_size);
    p.info.pPortName = memcpy(strings + name_size, p.port, port_size);
    memcpy(pPrinter, &p.info, sizeof(PRINTER_INFO_5A));
    return 1;
}

BOOL SetPrinterA(HANDLE hPrinter, DWORD Level, unsigned char *pPrinter, DWORD Command)
{
    const char *path = getenv("WINSPOOL_PRINTERS");
    const PRINTER_INFO_5A *info = (const PRINTER_INFO_5A *)pPrinter;
    char temp[4096], line[1024];
    FILE *in, *out;
    PRINTER p;
    int found = 0;
    if (!hPrinter || Level != 5 || Command != 0 || !pPrinter || !path)
        return 0;
    snprintf(temp, sizeof temp, "%s.tmp", path);
    in = fopen(path, "r");
    out = in ? fopen(temp, "w") : NULL;
    if (!out)
    {
        if (in)
            fclose(in);
        return 0;
    }
    while (fgets(line, sizeof line, in))
    {
        if (parse_line(line, &p) && strcmp(p.name, hPrinter) == 0)
        {
            fprintf(out, "%s\t%s\t%x\t%u\t%u\n", p.name, p.port, info->Attributes,
                    info->DeviceNotSelectedTimeout, info->TransmissionRetryTimeout);
            found = 1;
        }
        else
            fputs(line, out);
    }
    fclose(in);
    fclose(out);
    return rename(temp, path) == 0 && found;
}

BOOL ClosePrinter(HANDLE hPrinter)
{
    if (!hPrinter)
        return 0;
    free(hPrinter);
    return 1;
}
