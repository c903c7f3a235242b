// Stand-in for the Android app around the game and its ad service (not the real app): the activity that
// UnityPlayer's currentActivity hands out. It prints each call the game makes, answers the queries from the
// state below (which the host sets), reports a video watched through UnitySendMessage and ends the program
// on ApplicationExit. Nothing is paid or shown here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
            AndroidApp.Receive(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object answer = AndroidApp.Receive(methodName, args);
            return answer == null ? default(ReturnType) : (ReturnType)answer;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public FieldType GetStatic<FieldType>(string fieldName) where FieldType : class
        {
            return className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? new AndroidJavaObject() as FieldType : null;
        }
    }

    public static class AndroidApp
    {
        public static bool VideoReady;
        public static bool InterstitialReady;
        /// <summary>The promotion icons the app offers, by their image URLs.</summary>
        public static List<string> IconUrls = new List<string>();
        /// <summary>Every call the game made, as printed.</summary>
        public static readonly List<string> Calls = new List<string>();
        /// <summary>Seconds between opening a video and the app's report that it was watched.</summary>
        public const float VideoSeconds = 1;

        internal static void Reset()
        {
            VideoReady = InterstitialReady = false;
            IconUrls = new List<string>();
            Calls.Clear();
        }

        internal static object Receive(string method, object[] args)
        {
            string call = method + "(" + string.Join(", ", args) + ")";
            Calls.Add(call);
            Console.WriteLine("android: " + call);
            switch (method)
            {
                case "getAndroidVideoStute":
                    return VideoReady;
                case "getAndroidInterstitialStute":
                    return InterstitialReady;
                case "GetIconCnt":
                case "GetIconCount":
                    return IconUrls.Count;
                case "GetIconImg":
                case "GetIconURL":
                    return IconUrls[(int)args[0]];
                case "openAndroidVideo":
                    if (VideoReady)
                        Host.After(VideoSeconds, () => Host.SendMessage("AdCallBack", "VideoCallback", args[0]));
                    break;
                case "ApplicationExit":
                    Application.Quit();
                    break;
            }
            return null;
        }
    }
}
