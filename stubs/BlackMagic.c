/*
 * Stand-in for the vendor's BlackMagic.dll, which 002_OSDwpf/src/ObroTra/BlackMagic.cs binds:
 * logging and data reports go to BlackMagic.log in the working directory, the camera switch
 * and the registry value are kept in memory, and BMStartProcess runs a command line.
 */
#include <stdio.h>
#include <stdlib.h>

#ifdef _WIN32
#include <windows.h>
#include <string.h>
#define BM_API __declspec(dllexport)
#else
#include <spawn.h>
#include <sys/types.h>
#define BM_API
extern char **environ;
#endif

#define LOG_FILE "BlackMagic.log"
#define CAMERA_ON 1
#define CAMERA_OFF 2
#define REGISTRY_NOT_FOUND 2
#define REGISTRY_WRITTEN 1

static int camera_state = CAMERA_ON;
static int registry_value = REGISTRY_NOT_FOUND;

BM_API int BMlog(int log_level, const char *msg)
{
    FILE *file = fopen(LOG_FILE, "a");
    if (file == NULL)
        return 0;
    fprintf(file, "[%d] %s\n", log_level, msg);
    fclose(file);
    return 1;
}

BM_API int BMDataReport(int id, int msg, int before, int after)
{
    FILE *file = fopen(LOG_FILE, "a");
    if (file == NULL)
        return 0;
    fprintf(file, "report %d: %d, %d -> %d\n", id, msg, before, after);
    fclose(file);
    return 1;
}

/* Returns a 4-byte BOOL: nonzero when the process started. */
BM_API int BMStartProcess(const char *cmdline)
{
#ifdef _WIN32
    STARTUPINFOA startup;
    PROCESS_INFORMATION process;
    char *line = _strdup(cmdline);
    BOOL started;
    ZeroMemory(&startup, sizeof(startup));
    startup.cb = sizeof(startup);
    started = CreateProcessA(NULL, line, NULL, NULL, FALSE, 0, NULL, NULL, &startup, &process);
    free(line);
    if (started)
    {
        CloseHandle(process.hThread);
        CloseHandle(process.hProcess);
    }
    return started ? 1 : 0;
#else
    pid_t pid;
    char *argv[] = { "sh", "-c", (char *)cmdline, NULL };
    return posix_spawn(&pid, "/bin/sh", NULL, NULL, argv, environ) == 0 ? 1 : 0;
#endif
}

BM_API int BMSetCamera(void)
{
    camera_state = camera_state == CAMERA_ON ? CAMERA_OFF : CAMERA_ON;
    return camera_state;
}

BM_API int BMReadRegistryValue(void)
{
    return registry_value;
}

BM_API int BMWriteRegistryValue(void)
{
    registry_value = REGISTRY_WRITTEN;
    return 1;
}
