// Stand-in for Unity Ads (UnityEngine.Advertisements; no ad network here): ready after Initialize, an ad plays at once and finishes.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool s_Initialized;

        public static void Initialize(string gameId)
        {
            s_Initialized = true;
            Console.WriteLine("[ads] initialize " + gameId);
        }

        public static bool IsReady()
        {
            return s_Initialized;
        }

        public static void Show(ShowOptions showOptions)
        {
            Console.WriteLine("[ads] rewarded ad played: Finished");
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
