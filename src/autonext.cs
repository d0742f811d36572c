using UnityEngine;

public class autonext : MonoBehaviour
{
	/// <summary>
	/// 指定自動下首播放
	/// </summary>
	public UISprite target;
    public bool pixelSnap = false;
    private string normalSprite;
    private string pressedSprite;

    // Use this for initialization
    void Awake(){
		// Auto-advance always starts off, matching the normal sprite.
		swop.isAutoNext = false;
        this.normalSprite = "b_round_autonext0";
        this.pressedSprite = "b_round_autonext1";
	}

    // Use this for initialization
	void Start ()
    {
	
	}
	
	void OnClick()
    {
		// Toggles the shared flag, and the sprite follows the new state.
		swop.isAutoNext = !swop.isAutoNext;
		if (swop.isAutoNext) SetSprite(pressedSprite);
		else SetSprite(normalSprite);
    }
 
    // Update is called once per frame
    void Update ()
    {
        
	}

    void SetSprite(string sprite)
    {
		if (target.atlas == null || target.atlas.GetSprite(sprite) == null) return;
		target.spriteName = sprite;

		if (pixelSnap) target.MakePixelPerfect();

    }
}
