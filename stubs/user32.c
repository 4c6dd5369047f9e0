/* Stand-in for user32.dll's ShowWindow, built as libuser32.so beside the program so that Mono
   finds it for [DllImport("user32.dll")]. There is no Google Earth window to show or hide. */
int ShowWindow(void *hwnd, int nCmdShow)
{
    (void)hwnd;
    (void)nCmdShow;
    return 0;
}
