/* Stand-in for kernel32's SetThreadExecutionState, the Windows power manager's per-thread
   request, which this machine lacks. Loaded with LD_PRELOAD, it keeps each thread's state as
   Windows does: a call with ES_CONTINUOUS sets the state that lasts, and every call returns the
   state before it. Each new state is written in hex on standard error. */
#include <stdio.h>

#define ES_CONTINUOUS 0x80000000u

static __thread unsigned int state = ES_CONTINUOUS;

unsigned int SetThreadExecutionState(unsigned int flags)
{
    unsigned int previous = state;
    if (flags & ES_CONTINUOUS)
    {
        state = flags;
        fprintf(stderr, "SetThreadExecutionState: %#x\n", state);
    }
    return previous;
}
