/*
 * Caches the current Android activity in Start; the on-screen button calls its static Java Vibrate
 * method with "100".
 */
using UnityEngine;

public class VibrateTest : MonoBehaviour {

	private AndroidJavaClass jc;
	private AndroidJavaObject jo;
	void Start () {
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	void Update () {
		
	}
	void OnGUI(){
		if (GUI.Button (new Rect (0, 0, 200, 100), "Vibrate")) {
			jo.CallStatic ("Vibrate", "100");
		}
	}
}
