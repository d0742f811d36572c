/*
 * Turns a scroll-bar crossfader into two player volumes. From 0.5 toward either end, the opposite
 * side's gain falls on a log2 curve to 0, and each player's volume is its swop base volume times
 * its gain.
 */
using UnityEngine;

/// <summary>
/// Static values shared by every script that reads them: the base volumes per side and the gains
/// the crossfader last set.
/// </summary>
public static class swop{
	
	public static bool isAutoNext = false;
	public static float volumeLeft = 1;
	public static float volumeRight = 1;
	public static float multiLeft = 1;
	public static float multiRight = 1;
	
	
}

public class Core_CrossFader : Core {

	
	public override void _OnDoubleClick(GameObject obj)
	{
		
		switch (GetFunc(obj)) {
			
		case "fader":
			GetComponent<UISlider>().value = 0.5f;	
			break;
			
			
		}
		
	}
	
	




	void OnValueChange()
	{
		
		// Buttons mapped to PlayerLeft and PlayerRight must exist and carry audio, or indexing [0]
		// throws.
		if(GetComponent<UIScrollBar>().value == 0.5)
		{
		
		swop.multiLeft = 1;
		swop.multiRight = 1;
			
		GetObjByFunc("PlayerLeft")[0].GO.audio.volume = swop.volumeLeft * 1;
		GetObjByFunc("PlayerRight")[0].GO.audio.volume = swop.volumeRight * 1;
		}
		
		if(GetComponent<UIScrollBar>().value < 0.5)
		{
		
		swop.multiLeft = 1;
		// A value of 0.25 gives log2(1.5) ≈ 0.585 and 0 gives 0, while 0.5 would give 1, so the
		// curve meets the centre case.
		swop.multiRight = Mathf.Log(GetComponent<UIScrollBar>().value*2 + 1,2);
		
					
		GetObjByFunc("PlayerLeft")[0].GO.audio.volume = swop.volumeLeft * 1;
		GetObjByFunc("PlayerRight")[0].GO.audio.volume = swop.volumeRight * swop.multiRight ;
		}
		
		if(GetComponent<UIScrollBar>().value > 0.5)
		{
		
			
			// Mirrors the left branch as log2((1.5 - value) * 2): 0.75 gives log2(1.5) ≈ 0.585 and
			// 1 gives 0.
			swop.multiLeft = Mathf.Log((1-GetComponent<UIScrollBar>().value - 0.5f + 1)*2,2) ;
			swop.multiRight = 1;
			
			GetObjByFunc("PlayerLeft")[0].GO.audio.volume = swop.volumeLeft * swop.multiLeft;
			GetObjByFunc("PlayerRight")[0].GO.audio.volume = swop.volumeRight * 1;
		}
		
		
	}
	






	
	// Use this for initialization
	void Awake () {

		_init(buttons, functions);
		
		EventDelegate.Add(GetComponent<UIScrollBar>().onChange, OnValueChange);
		
	}

	// Use this for initialization
	void Start () {
		// swop's gains outlive the level, so they follow this level's fader from the start.
		OnValueChange();
	} 
	private void OnDoubleClick(){
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
