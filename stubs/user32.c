/*
 * Stand-in for user32.dll's SendMessageTimeout, built as libuser32.so for Mono on Linux:
 * there is no window to send to, so it prints the message and its text to standard error
 * and reports success.
 */
#include <stdint.h>
#include <stdio.h>

intptr_t SendMessageTimeout(void *window, uint32_t message, uintptr_t wparam, const char *lparam,
    uint32_t flags, uint32_t timeout, uintptr_t *result)
{
    fprintf(stderr, "SendMessageTimeout 0x%04X: %s\n", message, lparam == NULL ? "" : lparam);
    if (result != NULL)
    {
        *result = 0;
    }
    return 1;
}
