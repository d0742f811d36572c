/*
 * Removes this object once its TweenAlpha finishes, or on the second SaveRec click; the first such
 * click only clears isfirst.
 */
using UnityEngine;

public class destroyPathVisual : Core {
	public GameObject SaveRec;
	private bool isfirst = true;
	public override void _OnClick (GameObject obj){
		switch (GetFunc(obj)) {
			case "SaveRec":
				if (isfirst) isfirst = false;
				else{
					DeAssociate (obj);
					Destroy (gameObject);
				}
				break;
			default:
				break;
		}
	}
	// Use this for initialization
	void Awake () {
		_init(buttons,functions);
	}
	
	void DestroyPathVisual(){
		Destroy (gameObject);
	}

	void Start () {
		// Registers the self-destroy callback on the fade's finish event.
		EventDelegate.Add (GetComponent<TweenAlpha> ().onFinished, DestroyPathVisual);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
