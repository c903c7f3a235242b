using System.Runtime.InteropServices;

/// <summary>
/// Calls into the iOS app; ADManager reaches it only on iPhone.
/// </summary>
public class IOSManager
{
    [DllImport("__Internal", EntryPoint = "TJCustomEvent")]
    extern public static void TJCustomEvent(string eventId);
    [DllImport("__Internal", EntryPoint = "TJCustomEvent2")]
    extern public static void TJCustomEvent2(string eventId, string label);
    [DllImport("__Internal", EntryPoint = "OpenFeedback")]
    extern public static void OpenFeedback();
}
