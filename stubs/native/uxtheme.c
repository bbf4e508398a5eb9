/* Stand-in for the Windows uxtheme.dll SetWindowTheme the program imports (VistaUI).
   There are no Windows themes here: the call succeeds and changes nothing. */
#include <stdint.h>

int SetWindowTheme(intptr_t hwnd, const void *subAppName, const void *subIdList)
{
    return 0;
}
