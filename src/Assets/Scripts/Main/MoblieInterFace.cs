/*
 * Forwards a vibration request to Android. If UI_Main.s_IsVibrate is set, it gets Unity's current
 * activity and calls the static Java method vibrate on com.android.game.MoblieInterFace, passing
 * that activity and the duration.
 */
using UnityEngine;

public class MoblieInterFace
{
    //震动插件
    public static void PluginVibrate(long time)
    {
        if (!UI_Main.s_IsVibrate)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            Debug.LogError("com.unity3d.player.UnityPlayer =" + jc);
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            Debug.LogError("currentActivity =" + jo);
            AndroidJavaClass jc1 = new AndroidJavaClass("com.android.game.MoblieInterFace");
            Debug.LogError("com.android.game.MoblieInterFace =" + jc1);
            jc1.CallStatic("vibrate", jo, time);
            Debug.LogError("Call vibrate" + jc1);
            jo.Dispose();
            jc1.Dispose();
        }
    }
}
