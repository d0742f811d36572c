/*
 * Turns a rotating sprite into a knob whose value runs from 0 to 1 as its angle moves from
 * min_angle to max_angle, and sends that value to an AudioSource in the way func selects. Vertical
 * drags nudge the value, a double-click restores default_value, and pressing swaps the target
 * sprite. Every write to value clamps it, turns the foreground through the angle setter, then
 * calls Notify, so the sound follows each change.
 */
using UnityEngine;

public class UIKnob : MonoBehaviour
{
    //圖片
    public Transform foreground;
    public float default_value = 0f;
    public UISprite target;
    public string playSprite;
    public string pauseSprite;
    
    //控制角度
    public float min_angle = 135f;
    public float max_angle = -135f;
    //控制value時滑鼠模擬旋轉的幅度 例：1-drag_amount值會從Knob轉一圈的值決定
    public float drag_amount = 0.005f;
    
    public AudioSource _audio;
    public string func;
    private Vector3 pos;
    private float _angle;

    private void Start(){
        SphereCollider SC= this.gameObject.GetComponent<SphereCollider>();
        if(SC == null){
            SC = this.gameObject.AddComponent<SphereCollider>();
        }
        // The collider radius is half the foreground sprite's width, so the clickable area spans
        // the knob face.
        SC.radius = this.foreground.GetComponent<UISprite>().width/2;
        value = default_value;
    }

    public float value
    {
        // With the default angles, 135 gives 0, -135 gives 1 and 0 gives 0.5.
        get {return (this._angle - min_angle) / (max_angle - min_angle);}
        set 
        {
            float _value;
            if(value < 0) _value = 0;
            else if(value > 1) _value = 1;
            else _value = value;
            angle = (min_angle + (max_angle - min_angle) * _value);
            Notify();
        }
    }
    private float angle 
    {
        get { return this._angle; }
        set
        {
            // Rotates by the new angle minus the old one, so _angle must always match the sprite's
            // current rotation or the knob drifts.
            foreground.RotateAround(foreground.position,new Vector3 (0,0,1),(value - this._angle));
            this._angle = value;
        }
    }

    private void OnDrag(Vector2 delta){
        // Only vertical movement counts; with drag_amount 0.005 a 100-unit upward drag adds 0.5.
        float _delta = delta.y * drag_amount;
        this.value += _delta;
    }

    private void OnDoubleClick(){
        this.value = default_value;
    }

    private void Notify()
    {
        switch (func){
            case "pan":
                 // Maps 0..1 onto pan -1..1, so 0.75 gives 0.5 and 0.25 gives -0.5.
                 if(this.value > 0.5f){
                    this._audio.pan = (this.value - 0.5f) * 2f;
                }else if(this.value < 0.5f){
                    this._audio.pan =  this.value*2 - 1;
                }else if(this.value == 0.5f){
                    this._audio.pan = 0f;
                }
                break;
            case "volume":
                this._audio.volume = this.value;
                break;
            case "volumePlayerLeft":
                // swop keeps the unscaled knob value, while the AudioSource volume is scaled by
                // swop's multiplier.
                this._audio.volume = this.value*swop.multiLeft;
                swop.volumeLeft = this.value;
                break;
            case "volumePlayerRight":
                this._audio.volume = this.value*swop.multiRight;
                swop.volumeRight = this.value;
                break;
        }
    }

    private void OnPress(bool ispressed){
        if(ispressed) SetSprite(playSprite);
        else SetSprite(pauseSprite);
    }

    private void SetSprite(string sprite){
        if(target.atlas == null|| target.atlas.GetSprite(sprite) == null) return;
		target.spriteName = sprite;
    }
}
