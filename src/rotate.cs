/*
 * Spins this object's first child around this object's position and ties the spin to an audio
 * source. While the object is pressed, FixedUpdate applies the angle change that OnDrag measured
 * from the mouse; when released, FixedUpdate turns the child by a fixed step each physics tick.
 * OnPress sets the rotation axis and the loop and pitch settings. OnDrag sets the pitch from the
 * drag speed compared with the idle speed. Update places the object and sizes its collider on its
 * second frame.
 */
using UnityEngine;

public class rotate : MonoBehaviour {

    public GameObject _audio;
    public GameObject SubstrateCenter;
    public GameObject Substrate;
    public GameObject Scroller;




   

	private bool ispress; //是否按下
    private float todegree = 180 / Mathf.PI; //弧度转角度
    private int isfirst;  //是否第一次进入Update
    private float alpha;  //之前的角度
    private float beta;   //当前的角度
    private float _delta; //角度差
    private float angle;  //euler
    private float rot_angle = 0.5f; //初始旋转角度
    private Vector2 mouseposition; //鼠标位置
    private Vector2 centerpos;//圆心位置
    private float _time;
    private float drag_time;
    private Vector3 rot; //方向
    private float time_degree;
    private float start_time; //开始时间
    private float end_time; //结束时间
    private double lamda;//比例系数
    private double lamda_n; //当前比例系数

	void Awake () {
	}
    void Start() {
        isfirst = 1;
        centerpos = this.transform.localPosition;
        time_degree = Time.fixedDeltaTime;
        // Reference speed for idle turning: for example, 0.5 / 0.02 = 25.
        lamda = rot_angle / time_degree;
    }

    private void FixedUpdate() {
        if (ispress == true) {
            // _delta is in radians, so it is converted to degrees here. It is then zeroed so each
            // drag step is applied only once.
            transform.GetChild(0).RotateAround(this.transform.position, rot, _delta * todegree);
           _delta = 0;
            _audio.GetComponent<AudioSource>().pitch = 0f;
            // Counts the seconds since the last drag event. OnDrag reads this value and resets it.
            _time += Time.fixedDeltaTime;
        }
        else {
            transform.GetChild(0).RotateAround(this.transform.position, rot, rot_angle);
        }
        // After release, the axis follows the audio: -z while the sound plays, and a zero axis
        // once it stops.
        if (_audio.GetComponent<AudioSource>().isPlaying == true && ispress == false)
        { rot = new Vector3(0, 0, -1);}
       else if (_audio.GetComponent<AudioSource>().isPlaying == false && ispress == false)
        {rot = new Vector3(0, 0, 0); }


    
    }
     void Update()
    {
        // The first frame is skipped, and placement happens on the second frame.
        if (isfirst == 1)
        {
            isfirst = 2;
        }
        else if (isfirst == 2)
        {
            this.transform.position = new Vector3(SubstrateCenter.transform.position.x,
                Substrate.transform.position.y);
            centerpos = this.transform.localPosition;
            GetComponent<SphereCollider>().radius =transform.GetChild(0).GetComponent<UISprite>().height / 2;
            isfirst = 0;
        }
    }

    private void OnDrag(Vector2 delta)
    {

        mouseposition=GameObject.Find("Camera").GetComponent<Camera>().ScreenToWorldPoint( Input.mousePosition)*360;
        
        // Atan only returns values between -π/2 and π/2, so opposite points through the center
        // give the same angle.
        beta = Mathf.Atan(( mouseposition.y - centerpos.y) / (mouseposition.x - centerpos.x));
        // When the sign flips, alpha is mirrored: alpha -0.1 and beta 0.2 give a delta of 0.1, not
        // 0.3.
        if (alpha < beta && alpha < 0 && beta > 0)
        {
            alpha = alpha * -1;
        }
        if (alpha > beta && alpha > 0 && beta < 0)
        {
            alpha = alpha * -1;
        }
        _delta = beta - alpha;
        alpha = beta;
        drag_time = _time;
        _time = 0f;
        // If no time has passed since the last drag, the pitch becomes 0.
        if (drag_time != 0)
        {
            lamda_n = _delta / drag_time;
        }
        else
        {
            lamda_n = 0;
        }
        // Pitch is -15 × current speed ÷ reference speed: for example, -5 / 25 × -15 = 3.
        double _d = lamda_n / lamda;
        _d = _d * -15;

        _audio.GetComponent<AudioSource>().pitch =(float) _d;

    }

   private void OnPress(bool isDown)
    {
        ispress = isDown;
        if (isDown)
        {
            _audio.GetComponent<AudioSource>().loop = true;
            _audio.GetComponent<AudioSource>().pitch = 0f;
            rot = new Vector3(0,0,1);
            mouseposition= GameObject.Find("Camera").GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition) * 360;
            alpha= Mathf.Atan((mouseposition.y - centerpos.y)/ (mouseposition.x - centerpos.x));
            

        }
        else
        {
            rot = new Vector3(0, 0, -1);
            
            _audio.GetComponent<AudioSource>().loop = false;
            _audio.GetComponent<AudioSource>().pitch = 1;
            _time = 0;

        }
    }
}
