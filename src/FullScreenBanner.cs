/*
 * When AllowFullScreenBanner is set, Show calls the static Java method showInterstitial through
 * the Android bridge and logs any exception instead of throwing.
 */
using UnityEngine;

public class FullScreenBanner : MonoBehaviour {
	public bool DebugMode;
	public bool AllowFullScreenBanner; 
	public void Show()
	{
		if (AllowFullScreenBanner) {

			try
			{
				AndroidJavaObject activityClass = new AndroidJavaObject("com.am.events.Event");        
        		activityClass.CallStatic("showInterstitial");
			}catch (System.Exception e)
			{	
				Debug.Log ("showInterstitial Error! " + e.ToString ());
			}
		}
	}

}
