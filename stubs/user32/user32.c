/* Stand-in for Windows' User32.dll, built into libUser32.so beside CyvaTor.exe: the two calls that
   CyvaTor makes. There is no Windows window manager here and so no window to show or raise: each
   returns whether a handle was given. */
int ShowWindowAsync(void *hWnd, int cmdShow) { return hWnd != 0; }

int SetForegroundWindow(void *hWnd) { return hWnd != 0; }
