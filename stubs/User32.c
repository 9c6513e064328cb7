/*
 * Stand-in for Windows' User32.dll, whose IsIconic, ShowWindow and SetForegroundWindow
 * ApplicationExt calls. Mono on Linux has no native windows to restore or raise: no window is
 * iconic and there is nothing to do. src/DotNet.Utils.csproj builds it into libUser32.so, which
 * is copied beside the library, where Mono finds it.
 */
int IsIconic(void *handle)
{
	return 0;
}

int ShowWindow(void *handle, int cmdShow)
{
	return 0;
}

int SetForegroundWindow(void *handle)
{
	return 1;
}
