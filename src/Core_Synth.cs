/*
 * Plays piano samples from Resources when keys are pressed or dragged across, at the volume
 * slider's level, and shows the output loudness on a slider. Awake gives every button the key
 * function and loads preset 1. The preset button cycles through three folders of 36 note clips
 * each.
 */
using UnityEngine;

public class Core_Synth : Core
{
	public GameObject changepreset;
	public GameObject volume;
	public UILabel presetLabel;
	public GameObject Visualozator = null;
	
	
	private int pintOutputRate;
	private int BufferSize;
	private int BufferNum;
	private float TotalVol;
	private int preset;
	private bool isfirst = false;
	
	private AudioClip[] NotesPreset = new AudioClip[36];
	
	/// <summary>
	/// Note names in semitone order. A clip's index here is the key's index, and the key object's
	/// name must parse to it, from 0 to 35.
	/// </summary>
	private string[] notes = new string[]{"c2","c2#","d2","d2#","e2","f2","f2#","g2","g2#","a2","a2#","b2","c3","c3#","d3","d3#","e3","f3","f3#","g3","g3#","a3","a3#","b3","c4","c4#","d4","d4#","e4","f4","f4#","g4","g4#","a4","a4#","b4"};

	public Core_Synth()
	{}
	public override void _OnClick(GameObject obj)
	{
		switch (GetFunc(obj))
		{
		case "changepreset":
			ChangePreset();
			break;
		}
	}

	public override void _OnPress(GameObject obj, bool ispressed)
	{
		switch(GetFunc(obj))
		{
		case "key":
			if(ispressed)
			{
				this.audio.volume = volume.GetComponent<UISlider>().value;
				PlayNote(int.Parse(obj.name));
				isfirst = true;
			}
			
			break;
		}
	}
	
	/// <summary>
	/// The first drag-over event after a press is skipped. Later ones play the key dragged over, so
	/// sliding across the keys sounds each one.
	/// </summary>
	public override void _OnDragOver(GameObject obj)
	{
		switch (GetFunc(obj))
		{
		case "key":
			if(isfirst)
			{
				isfirst = false;
			}
			else
			{
				this.audio.volume = volume.GetComponent<UISlider>().value;
				PlayNote(int.Parse(obj.name));
			}
			
			break;
		}
	}
	/// <summary>
	/// Cycles 1, 2, 3, then back to 1.
	/// </summary>
	private void ChangePreset()
	{
		if (preset < 3)
		{
			preset++;
		}
		else
		{
			preset = 1;
		}
		presetLabel.text = preset.ToString();
		LoadPreset (preset);
	}

	private void LoadPreset (int N)
	{
		for (int i = 0; i < notes.Length; i++) {
			// Loads from piano/<preset>/<note>. A clip that fails to load is stored as null.
			NotesPreset[i] = Resources.Load("piano/"+N+"/"+notes[i], typeof(AudioClip)) as AudioClip;
		}
	}
	
	private void PlayNote (int index) {
		this.audio.PlayOneShot (NotesPreset[index]);
	}
	
	void Awake()
	{
		_init(buttons, functions);
		pintOutputRate = 44100;
		AudioSettings.outputSampleRate = pintOutputRate;
		foreach (GameObject obj in buttons)
		{
			SetFunc(obj,"key");
		}
		Associate(changepreset,"changepreset");
		Associate(volume,"volume");
		preset = 1;
		LoadPreset(preset);
	}
	void Start()
	{
		AudioSettings.GetDSPBufferSize(out BufferSize,out BufferNum);
	}
	/// <summary>
	/// Runs on the audio thread and stores the RMS level for Update to copy to the slider. Example:
	/// [0.5, -0.5] gives sqrt(0.5 / 2) = 0.5.
	/// </summary>
	void OnAudioFilterRead(float[] data, int channels) 
	{
		TotalVol = 0;
		for (int i=0;i<data.Length;i++)
		{
			TotalVol+=data[i]*data[i];
		}
		TotalVol = (float)System.Math.Sqrt(TotalVol / data.Length);
	}
	void Update()
	{
		if (Visualozator != null)
		{
			Visualozator.GetComponent<UISlider>().value = TotalVol;
		}
	}
}
