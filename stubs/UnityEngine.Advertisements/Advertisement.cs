// Stand-in for Unity Ads (UnityEngine.Advertisements; no ad network here): ready after Initialize, an ad plays at once and finishes.
// Only a test's own call to SetReadyForTests(false) leaves it with no ad to show, until the next Initialize.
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
        private static bool s_Ready;

        public static void Initialize(string gameId)
        {
            s_Ready = true;
            Console.WriteLine("[ads] initialize " + gameId);
        }

        public static bool IsReady()
        {
            return s_Ready;
        }

        public static void SetReadyForTests(bool ready)
        {
            s_Ready = ready;
        }

        public static void Show(ShowOptions showOptions)
        {
            Console.WriteLine("[ads] rewarded ad played: Finished");
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
