/*
 * Drives one music deck: a playlist of clips shown as rows in a scroll view, a play/pause toggle,
 * track stepping, drag-to-remove rows and a band level display. UI events arrive through the Core
 * overrides and are dispatched by each object's function string. The toggle button's function
 * flips between play and pause, and other code finds that button by whichever of the two names it
 * currently holds. Playing schedules NoticeOfEND to fire at the clip's end, which advances the
 * track, and pause and stop cancel it. OnAudioFilterRead turns each audio buffer into smoothed
 * band levels in TotalVol, which Update copies onto the equalizer sliders.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class Core_myplayer : Core {
	public List<AudioClip> playlist;
	public GameObject[] equalizer;
	public int NofFolders;

	
	private int pintOutputRate;		// need this to correctly calculate frequencies from fft spectrum

	/// <summary>
	/// Band edges in Hz, paired by index with freqs_h. The equalizer may hold at most ten bars,
	/// because OnAudioFilterRead indexes both arrays by bar.
	/// </summary>
	private float[] freqs_l = new float[] {50.0f, 100.0f, 300.0f, 500.0f, 750.0f, 1000.0f, 3000.0f, 5000.0f, 7500.0f, 10000.0f};
	private float[] freqs_h = new float[] {200.0f, 600.0f, 1000.0f, 1500.0f, 3000.0f, 5000.0f, 10000.0f, 12500.0f, 17000.0f, 22000.0f};
	
	/// <summary>
	/// One smoothed level per equalizer bar, written by OnAudioFilterRead and read by Update.
	/// </summary>
	private float[] TotalVol;

	//======-Buffer-========== 
	private int BufferSize;
	private int BufferNum;
	//======-Variables-======= 
	private bool isRepeat;
	private bool mute;
	//======-Variables-=======
	private float StoreVol;
   	//======-Variables-=======
	private	int CurrentTrack;
	//======-Variables-=======
	private	GameObject PlaylistOpener;
	private GameObject Fader;

	public Core_myplayer() {

	}

	
	/// <summary>
	/// Stores the playlist-opener object and detaches its function until the EnableFillPlaylist
	/// message attaches it again, then builds the rows.
	/// </summary>
	public override void _Start(GameObject obj) {
		switch(GetFunc(obj)) {
		case "FillPlaylist":
			PlaylistOpener = obj;
			DeAssociate(obj);
			FillPlaylist();
			break;
		}
	}

		
	public override void _OnClick(GameObject obj) {
		switch(GetFunc(obj)) {
		case "play":
				play(obj);
				break;
			case "pause":
				
				pause(obj);
				break;
			case "next":
				next(obj);
				break;
			case "prev":
				prev(obj);
				break;
			case "FillPlaylist":
				FillPlaylist();
				DeAssociate(obj);
				_SendMessege("EnableFillFolders", number, NofFolders);
				break;
			case "track":
				playtrack(obj);
				break;
			case "repeat":
				isRepeat = !isRepeat;
				break;
			case "AllStop":
				// While playing, the toggle button holds the pause function, so it is found by
				// that name and reset to play. The pending end notice is cancelled so that
				// stopping does not advance the track.
				if(audio.isPlaying) {
					SetSprite(GetObjByFunc("pause")[0].GO, "b_round_play0");
					SetFunc(GetObjByFunc("pause")[0].GO, "play");
					CancelInvoke();
					audio.Stop();
				}
				break;
			// Restarts the current clip from its start, and only when it is already playing.
			case "Synch":
				if(audio.isPlaying) {
					audio.Stop();
					audio.Play();
				}
				break;
			case "mute":
				mute = !mute;
				break;
		}

	}
	
	public override void _OnPress(GameObject obj, bool ispressed) {
		switch(GetFunc(obj)) {
			
			case "vinil":
				// On release, the pending end notice is replaced by one for the time left in the
				// clip, e.g. a 180 s clip at 150 s fires in 30 s. With mute on, the volume saved
				// on press is restored.
				if(!ispressed) {
					CancelInvoke();
					Invoke("NoticeOfEND", audio.clip.length - audio.time);
					if(mute) {
						audio.volume = StoreVol;
					}
				} else {
					if(mute) {
						StoreVol = audio.volume;
						audio.volume = 0;
					}
				}
				break;
		}
	}
	
	public override void _OnFixedUpdate(GameObject obj) {
		switch(GetFunc(obj)) {
			
			case "time": 
				obj.GetComponent<UILabel>().text = "" + audio.time;
				break;
			case "track":
				// A row dragged sideways past four fifths of its width in either direction is
				// deleted, e.g. a width of 500 removes it beyond x 400 or below x -400.
				if(obj.transform.localPosition.x > obj.GetComponent<UIWidget>().width - obj.GetComponent<UIWidget>().width/5 || 
				obj.transform.localPosition.x < -obj.GetComponent<UIWidget>().width + obj.GetComponent<UIWidget>().width/5) {
					
					DelFromPlayList(obj);
				}
				break;
		}
	}

	public override void _ReciveMessage(string func, int from) {
		switch(func) {
			case "play":
				// Passes whichever button holds the toggle: the pause one if the deck is already
				// in playing state, else the play one.
				play(GetObjByFunc("pause").Count > 0 ? GetObjByFunc("pause")[0].GO : GetObjByFunc("play")[0].GO);
			break;
			case "EnableFillPlaylist":
				Associate(PlaylistOpener, "FillPlaylist");
			break;
		}


	}
	
	void DelFromPlayList(GameObject obj) {
		// The "path" label holds the row's playlist index as written by FillPlaylist. Removing the
		// current track falls back to the first one; removing one before it lowers its index.
		playlist.RemoveAt(int.Parse(obj.transform.FindChild("path").GetComponent<UILabel>().text));
		if(CurrentTrack == int.Parse(obj.transform.FindChild("path").GetComponent<UILabel>().text)) {
			CurrentTrack = 0;
			if(playlist.Count > 0) {
				audio.clip = playlist[0];
			} else {
				audio.clip = null;
			}
		} else {
			// e.g. with current 3, deleting row 1 makes it 2, so it still names the same clip.
			if(CurrentTrack > int.Parse(obj.transform.FindChild("path").GetComponent<UILabel>().text)) CurrentTrack--;
			if(playlist.Count == 0) {
				audio.clip = null;
			}
		}

		// The rows are made afresh, so each row's index matches the shortened playlist.
		FillPlaylist();
	}
	
	void playtrack(GameObject obj) {
		CurrentTrack = int.Parse(obj.transform.FindChild("path").GetComponent<UILabel>().text);
		audio.clip = playlist[CurrentTrack];
		// With isAutoNext set, choosing a row only restarts playback on a deck that is already
		// playing; a stopped deck just loads the clip.
		if(swop.isAutoNext) {
			if(GetObjByFunc("pause").Count > 0) {
				play(GetObjByFunc("pause")[0].GO);
			}
		}else {
			play(GetObjByFunc("pause").Count > 0 ? GetObjByFunc("pause")[0].GO : GetObjByFunc("play")[0].GO);
		}
	}
	
	void ClearScrollView() {
		// Destroys every existing row so that FillPlaylist can number its rows from 0 again.
		for (int i=0; i < GetObjByFunc("grid")[0].GO.transform.childCount; i++) {
			Destroy(GetObjByFunc("grid")[0].GO.transform.GetChild(i).gameObject);
		}
	}
	
	/// <summary>
	/// Builds one row per clip. Each row's path label holds its index, which playtrack and
	/// DelFromPlayList parse back, and the row gets the track function so that clicks and the drag
	/// check reach this class. Rows take the scroll panel's width, so the removal threshold follows
	/// it.
	/// </summary>
	void FillPlaylist() {
		ClearScrollView();
		for (int i = 0; i < playlist.Count; i++) {
			GameObject go = Instantiate(GetObjByFunc("prefab")[0].GO) as GameObject;
			go.gameObject.transform.parent = GetObjByFunc("grid")[0].GO.transform;
			go.transform.localScale = new Vector3(1,1,1);
			go.GetComponent<UIWidget>().width = (int)GetObjByFunc("ScrollView")[0].GO.GetComponent<UIPanel>().width;
			go.transform.FindChild("Label").GetComponent<UILabel>().text = playlist[i].name;
			go.transform.FindChild("path").GetComponent<UILabel>().text = "" + i;
			go.GetComponent<UIDragScrollView>().scrollView = GetObjByFunc("ScrollView")[0].GO.GetComponent<UIScrollView>();
			Associate(go, "track");
		}
		
		GetObjByFunc("grid")[0].GO.GetComponent<UIGrid>().Reposition();
		GetObjByFunc("ScrollView")[0].GO.GetComponent<UIScrollView>().UpdatePosition();
	}
	
	void NoticeOfEND() {
		// If the deck is still playing, the notice came before the end, e.g. after a resume, so it
		// is pushed to the time left in the clip. Otherwise the clip has ended and the next track
		// is taken, passing whichever toggle button exists.
		if(audio.isPlaying) {
			Invoke("NoticeOfEND", audio.clip.length - audio.time);
		} else {
			next(GetObjByFunc("play").Count > 0 ? GetObjByFunc("play")[0].GO : GetObjByFunc("pause")[0].GO);
		}
	}
	
	void next(GameObject obj) {
		// Wraps to the first track at the end, e.g. with 3 tracks index 2 becomes 0. With repeat
		// on, the index stays and the same clip replays. An empty playlist leaves the deck as it is.
		if(playlist.Count == 0) return;
		if(CurrentTrack + 1 < playlist.Count) {
			if(!isRepeat) CurrentTrack++;
		} else {
			if(!isRepeat) CurrentTrack = 0;
		}
        audio.clip = playlist[CurrentTrack];
		// Only a deck that is already playing continues. With isAutoNext it pauses here and sends
		// play to the other deck: 2 when number is 1, and 1 otherwise. Without it, the new clip
		// plays here.
		if(GetObjByFunc("pause").Count > 0) {
           if(!swop.isAutoNext) {
				play(GetObjByFunc("pause")[0].GO);
				
			}else{
				pause(GetObjByFunc("pause")[0].GO);
				_SendMessege("play", number, number == 1 ? 2 : 1);
			}
		}
	}

	void prev(GameObject obj) {
		// Wraps backwards, e.g. with 3 tracks index 0 becomes 2. With repeat on, the index stays
		// the same.
		if(playlist.Count == 0) return;
		if(CurrentTrack - 1 >= 0) {
			if(!isRepeat) CurrentTrack--;
		} else {
			if(!isRepeat) CurrentTrack = playlist.Count - 1;
		}
        audio.clip = playlist[CurrentTrack];
		if(GetObjByFunc("pause").Count > 0) {
			if(!swop.isAutoNext) {
				play(GetObjByFunc("pause")[0].GO);
			} else {
				pause(GetObjByFunc("pause")[0].GO);
				_SendMessege("play", number, number == 1 ? 2 : 1);
			}
		}
	}
	
	void play(GameObject obj) {
		SetFunc(obj, "pause");
		SetSprite(obj, "b_round_pause1");
		// The notice is set for the full clip length even on resume; NoticeOfEND reschedules
		// itself while audio is still playing.
		Invoke("NoticeOfEND", audio.clip.length);
        audio.Play();
	}

	void pause(GameObject obj) {
		SetFunc(obj, "play");
		SetSprite(obj, "b_round_play0");
		// As in AllStop, a paused track does not advance to the next one.
		CancelInvoke();
		audio.Pause();
	}



	void Awake() {
		_init(buttons, functions);
		// The output rate is fixed at 44100 so that the band-to-bin math in OnAudioFilterRead
		// matches the actual rate.
		TotalVol = new float[equalizer.Length];
		pintOutputRate = 44100;
		
		AudioSettings.outputSampleRate = pintOutputRate;
	}
	
	void Start() {
		// The first clip is loaded but not played. An empty playlist leaves no clip.
		if(playlist.Count > 0) {
			CurrentTrack = 0;
			audio.clip = playlist[CurrentTrack];	
		}
		
       AudioSettings.GetDSPBufferSize(out BufferSize, out BufferNum);
	}
	
	void SetSprite(GameObject obj, string SpriteName) {

 		// The sprite changes only when the atlas exists and contains that name; otherwise the
 		// button keeps its current look.
 		if(obj.transform.FindChild("Background").GetComponent<UISprite>().atlas == null || 
			obj.transform.FindChild("Background").GetComponent<UISprite>().atlas.GetSprite(SpriteName) == null) return;
		obj.transform.FindChild("Background").GetComponent<UISprite>().spriteName = SpriteName;

	}
	
	/// <summary>
	/// Runs once per audio buffer. It splits the interleaved left and right samples, transforms
	/// each channel with FFT.Fft, sums both channels' bin magnitudes, then averages the bins in
	/// each band.
	/// </summary>
	void OnAudioFilterRead(float[] data, int channels) {
		float[] LImag = new float[data.Length / 2];
		float[] RImag = new float[data.Length / 2];
		float[] LData = new float[data.Length / 2];
		float[] RData = new float[data.Length / 2];
		float[] spectrum = new float[data.Length / 4];

		// Samples are read as stereo pairs, so each channel gets half the buffer, and the
		// imaginary parts start at zero.
		for (int i = 0, j = 0; i < data.Length; i += 2, j++) {
			
			LData[j] = data[i];
			RData[j] = data[i+1];

			LImag[j] = 0;
			RImag[j] = 0;
		}
		
		FFT.Fft(LData, LImag, 1);
		FFT.Fft(RData, RImag, 1);

		// Only the first half of each channel's bins is kept, e.g. 512 of 1024.
		for (int i = 0; i < spectrum.Length; i++) {
			spectrum[i] = Mathf.Sqrt( (LData[i]*LData[i]) + (LImag[i]*LImag[i])) + Mathf.Sqrt( (RData[i]*RData[i]) + (RImag[i]*RImag[i]));
		}
		
		for (int i = 0; i < equalizer.Length; i++) {
			
			float point = 0.0f;
			
			// A bin index is the frequency times the samples per channel, divided by the rate.
			// With 2048 samples (1024 per channel), the 50 to 200 Hz band gives 1.16 and 4.64,
			// truncated to 1 and 4, so it averages bins 1 to 3.
			int left = (int)((freqs_l[i] * data.Length / 2) / pintOutputRate);
			int right = (int)((freqs_h[i] * data.Length / 2) / pintOutputRate);
			
			for (int j = left; j < right; j++) {
				point += spectrum[j]/(right - left);
			}
			
			// Log compression, then an 80/20 moving average. For example, a band average of 9
			// gives 3, which moves a level of 0 to 0.6.
			point = Mathf.Log10(1 + point) * 3;
			TotalVol[i] = 0.8f * TotalVol[i] + 0.2f * point;
		}
	}
	
	void Update() {
		// Sliders show levels only while playing and drop to zero otherwise.
		for (int i=0; i < equalizer.Length; i++) {
			if (audio.isPlaying)
				equalizer[i].GetComponent<UISlider>().value = TotalVol[i];
			else
				equalizer[i].GetComponent<UISlider>().value = 0.0f;
		}
	}
}
