// Schedules a local notification: on the device an Android call; here it prints what it was asked.
using System;
using UnityEngine;

public static class LocalNotif
{
    public static void ScheduleNotif(string title, string body, DateTime time)
    {
        Debug.Log(string.Format("Local notification scheduled for {0:yyyy-MM-dd HH:mm:ss}: {1} - {2}", time, title, body));
    }
}
