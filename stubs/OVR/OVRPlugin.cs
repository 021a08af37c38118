// Stand-in for the Oculus OVRPlugin (the Gear VR headset's system menus): ShowUI logs which menu
// was asked for.
using UnityEngine;

public static class OVRPlugin
{
    public enum PlatformUI
    {
        GlobalMenu,
        ConfirmQuit
    }

    public static bool ShowUI(PlatformUI ui)
    {
        Debug.Log("OVRPlugin.ShowUI " + ui);
        return true;
    }
}
