// Stand-in for the Adobe Mobile analytics SDK (Com.Adobe.Mobile), which cannot be had here. Instead
// of sending, it writes one line to standard output for each call it receives; while the privacy
// status is opt-out, the two data calls write nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Com.Adobe.Mobile
{
    public enum MobilePrivacyStatus
    {
        MobilePrivacyStatusOptIn,
        MobilePrivacyStatusOptOut
    }

    public static class Config
    {
        private static MobilePrivacyStatus _privacyStatus = MobilePrivacyStatus.MobilePrivacyStatusOptIn;

        public static MobilePrivacyStatus PrivacyStatus
        {
            get { return _privacyStatus; }
            set
            {
                _privacyStatus = value;
                Console.WriteLine("Config.PrivacyStatus=" + value);
            }
        }

        public static void SetContext(Context context)
        {
            Console.WriteLine("Config.SetContext");
        }

        public static void CollectLifecycleData(Activity activity, IDictionary<string, Java.Lang.Object> data)
        {
            Write("Config.CollectLifecycleData", data);
        }

        /// <summary>
        /// Writes the call's name and each key=value in the order given, separated by tabs.
        /// </summary>
        internal static void Write(string call, IDictionary<string, Java.Lang.Object> data)
        {
            if (_privacyStatus == MobilePrivacyStatus.MobilePrivacyStatusOptOut)
            {
                return;
            }
            Console.WriteLine(string.Join("\t", new[] { call }.Concat(data.Select(pair => pair.Key + "=" + pair.Value))));
        }
    }

    public static class Analytics
    {
        public static void TrackAction(string action, IDictionary<string, Java.Lang.Object> data)
        {
            Config.Write("Analytics.TrackAction(" + action + ")", data);
        }
    }
}
