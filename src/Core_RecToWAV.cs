/*
 * Records the mixed audio that passes through this component into a 16-bit stereo PCM WAV file
 * under Application.persistentDataPath. StartRec opens the file and reserves a 44-byte header.
 * While recOutput is set, OnAudioFilterRead scales, converts and appends each buffer on the audio
 * thread, guarded by fileLock. SaveRec or StopRecAndDelete fill in the header and close the file
 * under the same lock. Saving keeps the file, advances the record number kept in PlayerPrefs and
 * shows the saved path; stopping deletes the file.
 */
using UnityEngine;
using System;
using System.IO;

public class Core_RecToWAV : Core 
{
	public GameObject PathWidget = null;
	public GameObject PrefabPathVisual = null;

	private int channel;
	private int pintOutputRate;
	private int BufferSize;
	private int BufferNum;
	private int NofRec;
	private float TotalVol;
	private string filePath;
	private string fileName;
	private int headerSize;
	private bool recOutput;
	private FileStream fileStream ;
	private readonly object fileLock = new object();
	private float V_vis_time_start;
	public float V_mnog = 1f;
	public float Max_time_length = 180f;

	private float V_vis_time_m, V_vis_time_s;

	private float V_timer, V_timer_max = 180f;
	private float V_time;
	
	private float[] spectrum = new float[2048];

	public Core_RecToWAV()
	{}

	public override void _Start(GameObject obj)
	{
		switch (GetFunc(obj))
		{
		}
	}
	/// <summary>
	/// A single button cycles by renaming its own function: start begins recording and becomes
	/// save, and save ends it and becomes start again. stop discards the recording and resets that
	/// save button.
	/// </summary>
	public override void _OnClick (GameObject obj) 
	{
		switch (GetFunc(obj))
		{
		case "start":
			SetSprite(obj,"b_round_rec1");
			StartRec();
			SetFunc(obj,"save");
			break;
			
		case "stop":
			StopRecAndDelete ();
			if (GetObjByFunc("save").Count > 0)
			{
				SetSprite(GetObjByFunc("save")[0].GO,"b_round_rec0");
				SetFunc(GetObjByFunc("save")[0].GO,"start");
			}
			break;
			
		case "save":
			SetSprite(obj,"b_round_rec0");
			SaveRec();
			SetFunc(obj,"start");
			break;
		}
	}

	/// <summary>
	/// recOutput is set only after the file exists and its header space is written, so the audio
	/// thread never writes before the stream is open. Calling this while recording does nothing.
	/// </summary>
	public void StartRec()
	{
		if (!recOutput)
		{
			V_vis_time_start = Time.time;
			StartWriting(filePath+"/"+fileName);
			recOutput = !recOutput;
			V_timer = V_timer_max;
			V_time = Time.time;
			Debug.Log("Start Rec");
		}
	}
	/// <summary>
	/// Writes the header and closes the file as SaveRec does, then deletes it. fileName is kept, so
	/// the next recording reuses the same name.
	/// </summary>
	public void StopRecAndDelete()
	{
		if (recOutput)
		{
			lock (fileLock)
			{
				WriteHeader();
				recOutput = !recOutput;
			}
			if (File.Exists(filePath+"/"+fileName))
			{
				File.Delete(filePath+"/"+fileName);
			}
			Debug.Log("StopRecAndDelete");
		}
	}
	/// <summary>
	/// Example: with NofRec at 0, Record0.wav is kept, NofRec becomes 1 and is stored, and the next
	/// recording goes to Record1.wav. The path label is built from PrefabPathVisual as a child of
	/// PathWidget and sized to it.
	/// </summary>
	public void SaveRec()
	{
		if (recOutput)
		{
			lock (fileLock)
			{
				WriteHeader();
				recOutput = !recOutput;
			}
			string savedPath = filePath+"/"+fileName;
			Debug.Log("SaveRec = "+savedPath);
			NofRec++;
			PlayerPrefs.SetInt("NofRec",NofRec);
			NofRec = PlayerPrefs.GetInt("NofRec", 0);
			fileName = "Record"+NofRec+".wav";
			GameObject pathVisual = Instantiate(PrefabPathVisual) as GameObject;
			pathVisual.gameObject.transform.parent = PathWidget.transform;
			pathVisual.transform.localScale = new Vector3(1, 1, 1);
			pathVisual.transform.position = PathWidget.transform.position;
			pathVisual.GetComponent<UISprite>().width = PathWidget.GetComponent<UIWidget>().width;
			pathVisual.GetComponent<UISprite>().height = PathWidget.GetComponent<UIWidget>().height;
			pathVisual.transform.FindChild("Label").GetComponent<UILabel>().text = savedPath;
			pathVisual.GetComponent<destroyPathVisual>().SaveRec = GetObjByFunc("save")[0].GO;
			pathVisual.GetComponent<destroyPathVisual>().Associate(pathVisual.GetComponent<destroyPathVisual>().SaveRec,"SaveRec");
		}
	}
	/// <summary>
	/// FileMode.Create empties an existing file of that name. The headerSize zero bytes hold the
	/// place that WriteHeader later overwrites, so samples start at byte 44.
	/// </summary>
	void StartWriting (string name) 
	{
		fileStream = new FileStream (name, FileMode.Create);
		byte emptyByte = new byte();
		for(int i = 0; i < headerSize; i++)
		{
			fileStream.WriteByte(emptyByte);
		}
	}
	/// <summary>
	/// Runs on the audio thread. V_mnog scales the gain before conversion. The samples are written
	/// under the lock that also holds WriteHeader, so none land on the header or a closed stream.
	/// </summary>
	void OnAudioFilterRead (float[] data, int channels) 
	{
		// The gain goes into a copy, so the audio that is heard keeps its level and only the
		// recording is scaled.
		float[] dataout = new float[data.Length];
		for (int i = 0; i < data.Length; i++)
		{
			dataout[i]=data[i]*V_mnog;
		}
		lock (fileLock)
		{
			if (recOutput) {
				ConvertAndWrite (dataout);
			}
		}
	}
	/// <summary>
	/// Each sample becomes a 16-bit integer written as two bytes in the machine's byte order, with
	/// channels left interleaved as received. Example: 0.5 * 32767 = 16383.5, which the cast
	/// truncates to 16383; 1.5 clips to 32767.
	/// </summary>
	void ConvertAndWrite (float[] dataSource) 
	{
		Int16[] intData = new Int16[dataSource.Length];
		Byte[] bytesData = new Byte[dataSource.Length * 2];
		int rescaleFactor = 32767;
		for (int i = 0; i<dataSource.Length; i++)
		{
			// Samples outside -1..1 are clipped, so the short cast does not wrap them around.
			intData[i] = (short)(Mathf.Clamp(dataSource[i], -1f, 1f) * rescaleFactor);
			Byte[] byteArr = BitConverter.GetBytes(intData[i]);
			byteArr.CopyTo(bytesData, i * 2);
		}
		fileStream.Write (bytesData, 0, bytesData.Length);
	}
	/// <summary>
	/// Fills in the 44-byte PCM header from the final file length. Example: one second of stereo at
	/// 44100 Hz is 176400 data bytes, so the file is 176444 bytes, the RIFF size is 176436 and the
	/// data size is 176400. Channels, rate and bit depth are fixed here rather than taken from the
	/// audio callback. The stream is closed at the end, so each recording needs a fresh
	/// StartWriting.
	/// </summary>
	void WriteHeader() 
	{
		fileStream.Seek (0, SeekOrigin.Begin);
		Byte[] riff = System.Text.Encoding.UTF8.GetBytes("RIFF");
		fileStream.Write (riff, 0, 4);
		Byte[] chunkSize = BitConverter.GetBytes(fileStream.Length - 8);
		fileStream.Write (chunkSize, 0, 4);
		Byte[] wave = System.Text.Encoding.UTF8.GetBytes("WAVE");
		fileStream.Write (wave, 0, 4);
		Byte[] fmt = System.Text.Encoding.UTF8.GetBytes("fmt ");
		fileStream.Write (fmt, 0, 4);
		
		Byte[] subChunk1 = BitConverter.GetBytes(16);
		fileStream.Write (subChunk1, 0, 4);
		
		UInt16 two = 2;
		UInt16 one = 1;
		Byte[] audioFormat = BitConverter.GetBytes(one);
		fileStream.Write (audioFormat, 0, 2);
		Byte[] numChannels = BitConverter.GetBytes(two);
		fileStream.Write (numChannels, 0, 2);
		
		Byte[] sampleRate = BitConverter.GetBytes(pintOutputRate);
		fileStream.Write (sampleRate, 0, 4);
		
		Byte[] byteRate = BitConverter.GetBytes(pintOutputRate * 4);
		fileStream.Write (byteRate, 0, 4);
		
		UInt16 blockAlign = 4;
		Byte[] blockAlignBytes = BitConverter.GetBytes(blockAlign);
		fileStream.Write (blockAlignBytes, 0, 2);
		
		UInt16 bits = 16;
		Byte[] bitsPerSample = BitConverter.GetBytes (bits);
		fileStream.Write (bitsPerSample, 0, 2);
		
		Byte[] datastring = System.Text.Encoding.UTF8.GetBytes("data");
		fileStream.Write (datastring, 0, 4);
		
		Byte[] subChunk2 = BitConverter.GetBytes (fileStream.Length - headerSize);
		fileStream.Write (subChunk2, 0, 4);
		
		fileStream.Close ();
	}
	private void SetSprite(GameObject obj, string SpriteName)
	{
		if (obj.transform.FindChild("Background").GetComponent<UISprite>().atlas != null)
		{
			if (obj.transform.FindChild("Background").GetComponent<UISprite>().atlas.GetSprite(SpriteName) != null)
			{
				obj.transform.FindChild("Background").GetComponent<UISprite>().spriteName = SpriteName;
			}
		}
	}
	/// <summary>
	/// Cuts str_input back to its last separator, ignoring the final character. Example: "C:/a/b"
	/// gives "C:/a/", that gives "C:/", and "C:/" has no separator before its last character, so it
	/// comes back unchanged.
	/// </summary>
	string UpFolder(string str_input)
	{
		string out_str = string.Empty;
		string full_str = string.Empty;
		int fold_count = 1;
		for (int i = 0; i < str_input.Length - 1; i++)
		{
			full_str += str_input[i];
			if (str_input[i] == '/' || str_input[i] == '\\')
			{
				fold_count -= 1;
				out_str += full_str;
				full_str = string.Empty;
			}
		}
		if (fold_count > 0)
		{
			return str_input;
		}
		else
		{
			return out_str;
		}
	}
	
	string SearchRootPath()
	{
		string path = Application.dataPath;
		string next_path;
		
		while (path != (next_path = UpFolder(path)))
		{
			try
			{
				path = next_path;
			}
			catch(UnauthorizedAccessException uae)
			{
				break;
			}
		}
		return path;
	}
	/// <summary>
	/// The output rate is set to the 44100 that the header writes. Except on iPhone, one recording
	/// is started and then stopped and deleted at once.
	/// </summary>
	private void Awake()
	{
		_init(buttons, functions);
		pintOutputRate = 44100;
		headerSize = 44; //default for uncompressed wav
		NofRec = PlayerPrefs.GetInt("NofRec", 0);
		fileName = "Record"+NofRec+".wav";
		filePath = Application.persistentDataPath;
		AudioSettings.outputSampleRate = pintOutputRate;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		StartRec();
		StopRecAndDelete();
	}
	
	private void Start()
	{
		AudioSettings.GetDSPBufferSize(out BufferSize, out BufferNum);
	}
	
	private void Update()
	{
		if (recOutput)
		{
			float V_vis_time_s = Time.time - V_vis_time_start;
			// SaveRec clears recOutput, so this fires once per recording, and recording does not
			// restart by itself.
			if (V_vis_time_s > Max_time_length)
			{
				SaveRec();
			}
			else
			{
				int minutes = (int)V_vis_time_s/60;
				int seconds = (int)V_vis_time_s - minutes*60;
			}
		}
	}
}
