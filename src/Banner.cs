/*
 * Shows or hides the "Banner" texture; when shown, it sets the top anchor offset from the UI
 * root's manual height and the screen's orientation, and Escape quits the application.
 */
using UnityEngine;

public class Banner : MonoBehaviour {


	/// <summary>
	/// Static, so the value that BuidSettings.Awake sets is still there when a Banner in any later
	/// scene reads it in Awake.
	/// </summary>
	public static bool hasBanner;
	// Use this for initialization
	void Awake () {
	
		if(hasBanner){

			EnableBanner();

		}else{
			
			GameObject.Find("Banner").GetComponent<UITexture>().enabled = false;
		}
		
		
		
	}
	private const float factor = 0.15625f;
	
	public static void EnableBanner(){
		
		GameObject.Find("Banner").GetComponent<UITexture>().enabled = true;
		
		float scriptsH = GameObject.Find("UI Root").GetComponent<UIRoot>().manualHeight;
		
		float screenH;
		
		// Landscape uses manualHeight as it is, while portrait scales it by width/height: 720 on a
		// 720x1280 screen gives 405, and 405 * 0.15625 truncates to an anchor of 63.
		if(Screen.width > Screen.height){ screenH = scriptsH; }
		else screenH = scriptsH * Screen.width/Screen.height;
		
		GameObject.Find("Banner").GetComponent<UIWidget>().topAnchor.absolute = (int) (screenH * factor);
		
		
	}
	
	
	
		

	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown("escape")) { Application.Quit(); }
		
	}
}
