/* Stand-in for the iOS side: the native functions that IPhoneCall and SyviroIPhone reach through
   DllImport("__Internal"). Each prints one line with its name and argument. */
#include <stdio.h>

static void show(const char *name, const char *arg)
{
    printf("[ios] %s(%s)\n", name, arg ? arg : "");
    fflush(stdout);
}

void _IPush(const char *url) { show("_IPush", url); }
void _initLoadView(void) { show("_initLoadView", 0); }
void _CheckUpdate(void) { show("_CheckUpdate", 0); }
void _RegisterView(void) { show("_RegisterView", 0); }
void _SeccessView(const char *mes) { show("_SeccessView", mes); }
void _ActivityView(const char *str) { show("_ActivityView", str); }
void _StopActivityView(void) { show("_StopActivityView", 0); }
void _UnityIntoLoginView(void) { show("_UnityIntoLoginView", 0); }
