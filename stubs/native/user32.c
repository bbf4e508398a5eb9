/* Stand-in for the Windows user32.dll SendMessage the program imports (WaitCursor).
   Mono's Windows Forms has no native window handles to send to: the message is dropped. */
#include <stdint.h>

intptr_t SendMessage(intptr_t hwnd, int msg, intptr_t wp, intptr_t lp)
{
    return 0;
}
