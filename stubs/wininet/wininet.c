/*
 * Stand-in for the Windows wininet.dll, built as libwininet.so on systems other than Windows.
 * It holds only InternetSetOption, which Win32.WinINet calls to tell running programs that the
 * proxy settings changed. No program here listens for that notice, so it reports success.
 */
int InternetSetOption(void *hInternet, int dwOption, void *lpBuffer, int dwBufferLength)
{
    (void)hInternet;
    (void)dwOption;
    (void)lpBuffer;
    (void)dwBufferLength;
    return 1;
}
