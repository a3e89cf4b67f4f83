// Stand-in for the device's permission service (the AndroidPermissionsManager plug-in). It holds the
// granted permissions, none at first; a request is granted, as when the user accepts the prompt.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidPermissionsManager
{
    static readonly HashSet<string> granted = new HashSet<string>();
    internal static void Reset() { granted.Clear(); }

    public static bool IsPermissionGranted(string permissionName) { return granted.Contains(permissionName); }

    public static void RequestPermission(string[] permissionNames)
    {
        foreach (string permission in permissionNames)
        {
            granted.Add(permission);
            Debug.Log("Device granted " + permission);
        }
    }
}
