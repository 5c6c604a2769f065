// Stand-in for UniAndroidPermission: every permission is granted.
using System;

public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE
}

public class UniAndroidPermission
{
    public static bool IsPermitted(AndroidPermission permission)
    {
        return true;
    }

    public static void RequestPermission(AndroidPermission permission, Action onAllow = null, Action onDeny = null, Action onDenyAndNeverAskAgain = null)
    {
        // onAllow runs at once, with no dialog.
        if (onAllow != null)
        {
            onAllow();
        }
    }
}
