/*
 * Shows or hides the labels on the pad buttons. Awake collects each pad's Button/Label UILabel and
 * hides it, and a "switcher" click toggles them all together, with isOn tracking the current
 * state.
 */
using UnityEngine;

public class Core_HotKey : Core { 
	
	public GameObject[] Pads;
	UILabel[] Labels;

	bool isOn;
	
	/// <summary>
	/// Keys listed in keyboard rows: digits first, then Q to P, A to L, and Z.
	/// </summary>
	KeyCode[] _keyCode = {
		KeyCode.Alpha1,
		KeyCode.Alpha2,
		KeyCode.Alpha3,
		KeyCode.Alpha4,
		KeyCode.Alpha5,
		KeyCode.Alpha6,
		KeyCode.Alpha7,
		KeyCode.Alpha8,
		KeyCode.Alpha9,
		KeyCode.Alpha0,
		
		KeyCode.Q,
		KeyCode.W,
		KeyCode.E,
		KeyCode.R,
		KeyCode.T,
		KeyCode.Y,
		KeyCode.U,
		KeyCode.I,
		KeyCode.O,
		KeyCode.P, 
		
		KeyCode.A,
		KeyCode.S,
		KeyCode.D,
		KeyCode.F,
		KeyCode.G, 
		KeyCode.H,
		KeyCode.J,
		KeyCode.K, 
		KeyCode.L,
		
		KeyCode.Z
		
		
	};

	public override void _Start(GameObject obj)
	{
		
		switch(GetFunc(obj))
		{
			
		}
		
	}

	public override void _OnClick(GameObject obj)
	{
		
		switch(GetFunc(obj))
		{ 
			
		case "switcher":
			
			if(isOn) {DisableAll();  isOn = false; } else {EnableAll(); isOn = true;}
			
			break;
		}
		
	}
	
void DisableAll(){
		
		for (int i = 0; i<Labels.Length; i++) {
			
			Labels[i].enabled = false; 
			
		}
		
	}
	
void EnableAll(){
		
		for (int i = 0; i<Labels.Length; i++) {
			
			Labels[i].enabled = true; 
			
		}
		
	}


	// Use this for initialization
	void Awake () {
		
		_init(buttons, functions);
		
		

		Labels = new UILabel[Pads.Length];

		for (int i = 0; i<Pads.Length; i++) {
			
			// Each pad needs a child Button with a child Label, or FindChild returns null and this
			// line throws.
			Labels[i] = Pads[i].transform.FindChild("Button").FindChild("Label").GetComponent<UILabel>();
			
			Labels[i].enabled = false;
			
			

		}

		
		
	}
	
	// Use this for initialization
	void Start () {
		
	} 
	
	// Update is called once per frame
	void Update () {

		}
}
