/*
 * While an "Enable" button has toggled it on, drives the crossfader each frame from the device's x
 * acceleration. The value is truncated to V_okrugl decimals, scaled by 1.5, smoothed as 0.7 old
 * plus 0.3 new, then mapped from -1..1 to 0..1.
 */
using UnityEngine;

public class Core_Gyroscope : Core {
	public float V_okrugl = 3;
	float V_x;
	float V_x_old;
	public GameObject CrossFader;
	bool isEnable;


	public override void _OnClick(GameObject obj)
	{
		
		switch(GetFunc(obj))
		{ 
			
		case "Enable":
			
			isEnable = !isEnable;
			
			break;
			
		}
		
	}




	// Use this for initialization
	void Awake () {
		
		_init(buttons, functions);

		isEnable = false;
		
		
	}
	
	// Use this for initialization
	void Start () {
	
		Input.gyro.enabled = true;

	} 
	
	// Update is called once per frame
	void Update () {
		
		int bufferint = 0;
		
		if(isEnable)
		{
			float multi = Mathf.Pow(10,V_okrugl);
			
			bufferint = (int)(Input.acceleration.x *multi);
			
			V_x = bufferint/multi;

			
			V_x *= 1.5f;
			
			// From rest, x = 0.4 becomes 0.6, smooths to 0.18, and sets the fader to 0.59.
			V_x = V_x_old*0.7f + V_x*0.3f;
			
			V_x_old = V_x;
			
			CrossFader.GetComponent<UIScrollBar>().value= (V_x+1)/2;
			
		}
	}
}
