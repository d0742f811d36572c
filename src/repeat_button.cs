using UnityEngine;

public class repeat_button : MonoBehaviour {
	public UISprite target;
	public bool isclick;
	public string sprite1;
	public string sprite2;
	
	// Use this for initialization
	void Start () {
		
	}

	void OnClick(){
		isclick = !isclick;
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplies the sprite every frame, so a change to isclick from elsewhere also shows.
		if(isclick) SetSprite(sprite1);
		else SetSprite(sprite2);
	}
	
	void SetSprite(string sprite)
    {
		if (target.atlas == null || target.atlas.GetSprite(sprite) == null) return;
		target.spriteName = sprite;
    }
}
