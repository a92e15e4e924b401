// Stand-in for the Facebook SDK's analytics, an outside service that can't be had here. An event
// prints "analytics: Name value".
using System;

public static class FacebookSdkManager
{
    public static void LogEvent(string name, float value) => Console.WriteLine("analytics: " + name + " " + value);
    public static void LogCompletedTutorialEvent(string name, bool success) => Console.WriteLine("analytics: " + name + " " + success);
    public static void LogAchievedLevelEvent(string level) => Console.WriteLine("analytics: AchievedLevel " + level);
}
