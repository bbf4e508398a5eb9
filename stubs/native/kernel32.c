/* Stand-in for the Windows kernel32.dll functions the program imports (FilePreviewSupport.IsFileInUse).
   Built with gcc into the program's folder as libkernel32.so. */
#include <fcntl.h>
#include <stdint.h>
#include <unistd.h>

/* _lopen: opens the file read-write; -1 (HFILE_ERROR) when it cannot be opened. */
intptr_t _lopen(const char *path, int mode)
{
    int fd = open(path, (mode & 3) == 2 ? O_RDWR : (mode & 3) == 1 ? O_WRONLY : O_RDONLY);
    return fd < 0 ? -1 : fd;
}

int CloseHandle(intptr_t handle)
{
    return close((int)handle) == 0;
}
