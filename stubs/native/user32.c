/* Stand-in for the one call the hex editor makes into Windows' user32.dll: there is no speaker
   here, so MessageBeep writes BEL to stderr and reports success. Mono loads it for "user32.dll"
   as libuser32.dll.so beside the assembly. */
#include <stdio.h>

int MessageBeep(int uType)
{
    (void)uType;
    fputc('\a', stderr);
    fflush(stderr);
    return 1;
}
