// Stand-in for the Android dialog and toast plugin: prints each toast.
using UnityEngine;

public class AndroidDialogAndToastBinding
{
    public static AndroidDialogAndToastBinding instance = new AndroidDialogAndToastBinding();

    public void toastLong(string text)
    {
        Debug.Log("Toast: " + text);
    }

    public void toastShort(string text)
    {
        Debug.Log("Toast: " + text);
    }
}
