/*
 * Stand-in for coredll.dll, the Windows CE device's system library, which cannot be had here.
 * It holds only the two calls that src/NativeMethods.cs makes. Neither hides a window nor powers
 * anything off: each prints one line naming the call and its arguments, and returns success.
 */
#include <stdio.h>

int ShowWindow(void *hWnd, int nCmdShow)
{
	printf("ShowWindow(%p, %d)\n", hWnd, nCmdShow);
	fflush(stdout);
	return 1;
}

int SetSystemPowerState(const char *psState, int StateFlags, int Options)
{
	printf("SetSystemPowerState(%s, 0x%x, 0x%x)\n", psState ? psState : "null", StateFlags, Options);
	fflush(stdout);
	return 0;
}
