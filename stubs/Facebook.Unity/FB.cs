// Stand-in for the Facebook SDK's FB (Facebook.Unity; no network here): Init calls back at once, app events are printed.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Console.WriteLine("[facebook] init");
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("[facebook] activate app");
        }

        public static void LogAppEvent(string logEvent, Dictionary<string, object> parameters)
        {
            var parts = new List<string>();
            foreach (KeyValuePair<string, object> pair in parameters)
            {
                parts.Add(pair.Key + "=" + pair.Value);
            }
            Console.WriteLine("[facebook] event " + logEvent + " {" + string.Join(", ", parts) + "}");
        }
    }
}
