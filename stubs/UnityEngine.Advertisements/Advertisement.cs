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
            ShowResult result = s_Initialized ? ShowResult.Finished : ShowResult.Failed;
            Console.WriteLine(s_Initialized ? "[ads] rewarded ad played: Finished" : "[ads] not initialized: Failed");
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
