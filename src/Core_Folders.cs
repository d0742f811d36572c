/*
 * Runs an in-app file browser that fills a scroll-view grid with prefab entries: a "<<" parent
 * link, each subdirectory, and each mp3 or wav file. Each entry keeps its full path in a hidden
 * "path" label and is associated with back, folder or file, so clicks come back through _OnClick.
 * Picking a file loads it with WWW into an AudioClip, which is added to the playlist of the
 * Core_myplayer on the button mapped to "playlist". The FillFolder button that opened the browser
 * is deassociated meanwhile and re-associated by an EnableFillFolders message from core 1 or 2.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Core_Folders : Core { 

	/// <summary>
	/// Set when the FillFolder button starts; the message handler and LoadAudioFile both use it
	/// later.
	/// </summary>
	private GameObject FoldersOpener;
	public int NofPlayer;
	
	public override void _Start(GameObject obj)
	{
		
		switch(GetFunc(obj))
		{
         

		case "FillFolder":

				FoldersOpener = obj;
				
				break; 

		}
		
		
	}
	
	
	
	public override void _OnClick(GameObject obj)
	{
		
		switch(GetFunc(obj))
		{ 
			
		case "FillFolder":
			
			GameObject.Find("FullScreenBanner").GetComponent<FullScreenBanner>().Show();
			
			DirLoad( SearchRootPath() );
			
			// Dropping this Core's entry makes later clicks on the opener match no case until
			// EnableFillFolders re-associates it.
			DeAssociate(obj);
			
			// Sends EnableFillPlaylist to the Core whose number is NofPlayer.
			_SendMessege("EnableFillPlaylist",number, NofPlayer);
			
			break;
			
		case "back":
			
			Debug.Log("back");
			
			DirLoad(obj.transform.FindChild("path").GetComponent<UILabel>().text);
			
			
			
			break;
			
			
		case "folder":
			
			Debug.Log("folder");
			
			DirLoad(obj.transform.FindChild("path").GetComponent<UILabel>().text);
			

			break;
			
		case "file":
			
			Debug.Log("file");

			// Disabled until LoadAudioFile succeeds; a file that fails to load stays disabled.
			obj.GetComponent<UIButton>().isEnabled = false;

			StartCoroutine(DoLoadAudioFile(0.2f,obj.transform.FindChild("path").GetComponent<UILabel>().text,obj));

			break;
			
		default:
			
			
			break;
		}
		
	}
	
	
	
	
	
	
	
	
	
	
	
	
	public override void _ReciveMessage(string func, int from)
	{
		
		
		if(from == 1 || from == 2){
		switch (func) {
			
			case "EnableFillFolders":
				
				Associate(FoldersOpener, "FillFolder");
				
				break;
				
	
			
			
			
			
		}
			
		}
		
	}
	
	
	
	private void ClearScrollView(){
		
		// Destroy takes effect only at the end of the frame, so childCount stays fixed during the
		// loop and every child index stays valid.
		for (int i = 0; i < GetObjByFunc("grid")[0].GO.transform.childCount; i++) {

			Destroy(GetObjByFunc("grid")[0].GO.transform.GetChild(i).gameObject);

		}
		
	}
	
	private void DirLoad(string scr_path){
		
		ClearScrollView();
		
		
		int i;
		GameObject fold;
		
		string back = UpFolder(scr_path);
		
		// UpFolder returns its input unchanged when there is no parent, so the back entry appears
		// only below the top level.
		if(back != scr_path){
			
			fold = Instantiate(GetObjByFunc("prefab")[0].GO)as GameObject;
			
			fold.gameObject.transform.parent = GetObjByFunc("grid")[0].GO.transform;
			
			fold.transform.localScale = new Vector3(1,1,1);
			
			fold.GetComponent<UIWidget>().width = (int)GetObjByFunc("ScrollView")[0].GO.GetComponent<UIPanel>().width;
			
			fold.transform.FindChild("Label").GetComponent<UILabel>().text = "<<";
			
			fold.transform.FindChild("path").GetComponent<UILabel>().text = back;
			
			fold.GetComponent<UIDragScrollView>().scrollView = GetObjByFunc("ScrollView")[0].GO.GetComponent<UIScrollView>();
			
			Associate(fold,"back");
			
		}
		
		
		
		// When access is denied the browser moves up one level and retries; that repeats until a
		// level can be read, or stops at the top level, which has no parent.
		try {
			
			
			string[] dirs = Directory.GetDirectories(scr_path);
			
			if (dirs.Length > 0){
				i = 0;
				while(i < dirs.Length){
					
					
					fold = Instantiate(GetObjByFunc("prefab")[0].GO)as GameObject;
					
					fold.gameObject.transform.parent = GetObjByFunc("grid")[0].GO.transform;
					
					fold.transform.localScale = new Vector3(1,1,1);
					
					fold.GetComponent<UIWidget>().width = (int)GetObjByFunc("ScrollView")[0].GO.GetComponent<UIPanel>().width;
					
					fold.transform.FindChild("Label").GetComponent<UILabel>().text = FolderName(dirs[i],true);
					
					fold.transform.FindChild("path").GetComponent<UILabel>().text = dirs[i];
					
					fold.GetComponent<UIDragScrollView>().scrollView = GetObjByFunc("ScrollView")[0].GO.GetComponent<UIScrollView>();
					
					Associate(fold,"folder");
					
					
					i = i + 1;
				}
			  }
			
			
			string[] files = System.IO.Directory.GetFiles(scr_path);
			
			if (files.Length > 0){
				i = 0;
				while(i < files.Length){

					bool longFile = false;
					
					FileInfo info = new FileInfo(files[i]);
					
					// Files larger than 38,000,000 bytes are skipped even when they are mp3 or
					// wav.
					if (info.Length > 38000000) longFile = true;
						
					
					// GetPostfixByPath lowers case, so SONG.MP3 is listed too.
					if(GetPostfixByPath(files[i]) == "mp3" || GetPostfixByPath(files[i]) == "wav")
					{
					
						if(!longFile){
					
					fold = Instantiate(GetObjByFunc("prefab")[0].GO)as GameObject;
					
					fold.gameObject.transform.parent = GetObjByFunc("grid")[0].GO.transform;
					
					fold.transform.localScale = new Vector3(1,1,1);
					
					fold.GetComponent<UIWidget>().width = (int)GetObjByFunc("ScrollView")[0].GO.GetComponent<UIPanel>().width;
					
					fold.transform.FindChild("Label").GetComponent<UILabel>().text = FolderName(files[i],false);
					
					fold.transform.FindChild("path").GetComponent<UILabel>().text = files[i];
					
					fold.transform.FindChild("Background").GetComponent<UISprite>().color = new Color32(0,200,0,255);
						
					fold.GetComponent<UIButton>().defaultColor = new Color32(0,200,0,255);
					
					fold.GetComponent<UIButton>().hover = new Color32(0,200,0,255);

					fold.GetComponent<UIDragScrollView>().scrollView = GetObjByFunc("ScrollView")[0].GO.GetComponent<UIScrollView>();
					
						Associate(fold,"file");
					
											}
					}
					
					i = i + 1;
				}
			}
			
			GetObjByFunc("grid")[0].GO.GetComponent<UIGrid>().Reposition();
			
			GetObjByFunc("ScrollView")[0].GO.GetComponent<UIScrollView>().UpdatePosition();
			
			
			
		}
		catch (System.UnauthorizedAccessException){
			
			if(back != scr_path) DirLoad(back);
			
		} 
	}
	
	
	
	
	
	/// <summary>
	/// Returns the prefix up to the last separator before the final character, keeping that
	/// separator: "C:/Music/Rock" gives "C:/Music/" and "C:/Music/" gives "C:/". Input with no
	/// separator before its last character, such as "C:/" or "/", comes back unchanged, and callers
	/// take that as the top level.
	/// </summary>
	private string UpFolder(string str_input){
		
		
		string resault = string.Empty;
		
		string buffer = string.Empty;
		
		int i = 1;
		
		for (int j= 0; j<str_input.Length-1; j++){
			buffer += str_input[j];
			
			if (str_input[j] == '/' || str_input[j] == '\\')
			{
				i--;
				resault += buffer;
				buffer = string.Empty;
			}
		}
		
		if (i > 0){ return str_input; }
		
		return resault;
	}
	
	/// <summary>
	/// Climbs from Application.dataPath with UpFolder until the result stops changing, for example
	/// "/data/app/x" → "/data/app/" → "/data/" → "/".
	/// </summary>
	private string SearchRootPath(){
			
		
		
		string resault = Application.dataPath;
		
		
		
		while(resault != UpFolder(resault)){
			
			try{ resault = UpFolder(resault); }
			catch (System.UnauthorizedAccessException){
				
				
				break;
				
			} 
			
		}
		
		return resault;
		
	}
	
        /// <summary>
        /// Keeps the text after the last / or \, so "C:/Music/song.mp3" gives "song.mp3" and a path
        /// ending in a separator gives an empty string.
        /// </summary>
        private string FolderName(string Path, bool isFolder = true){

		string resault = string.Empty;

			for (int j= 0; j<Path.Length; j++)
			{ 

			resault += Path[j];

			if (Path[j] == '/' || Path[j] == '\\') 
			{
				
				resault = string.Empty;
			
			}

		}

		return resault;

	}
	
	
	/// <summary>
	/// Takes the last three characters in lower case, so ".MP3" gives "mp3"; needs a length of at
	/// least 3.
	/// </summary>
	private string GetPostfixByPath(string path){
		
		string buff = string.Empty;
		
		for (int i= path.Length-3; i < path.Length; i++) { buff += path[i]; }
		
		
		return buff.ToLower();
	}
	
	/// <summary>
	/// Waits waitTime seconds, then runs LoadAudioFile as its own coroutine.
	/// </summary>
	IEnumerator DoLoadAudioFile(float waitTime, string path, GameObject _this)
	{
		
		yield return new WaitForSeconds(waitTime);
		
		StartCoroutine(LoadAudioFile(path,_this));
		
	}
	
	
	
	IEnumerator LoadAudioFile(string path, GameObject _this)
	{
		AudioClip new_clip = null;

		string type = GetPostfixByPath(path);
		// Tries three file URL prefixes in turn and stops at the first that loads without error;
		// if all three fail, nothing is added and the entry stays disabled.
		WWW www = new WWW("file: //"+path);
		yield return www;
		
		if (www.error != null) {
			
			Debug.Log(www.error);
			
			www = new WWW("file://"+path);
			yield return www;
			
			if (www.error != null){
				
				Debug.Log(www.error);
				
				www = new WWW("file:///"+path);
				yield return www;
				
				if (www.error != null){
					
					Debug.Log(www.error);
					
				}
			}
			
		}
		
		if (www.error == null){
			
			// Only mp3 and wav reach here, since DirLoad lists no other types.
			if (type == "mp3"){ new_clip = www.GetAudioClip(false,false,AudioType.MPEG); }

			else if (type == "wav"){ new_clip = www.GetAudioClip(false,false,AudioType.WAV); }

			
			

			
			if (www.progress == 1.0f) {
				
				_this.GetComponent<UIButton>().isEnabled = true;
				
				Debug.Log("load is complite platform =" + Application.platform);
				
				// Cuts the four-character extension, then keeps the last path segment, so
				// "C:/Music/song.mp3" names the clip "song".
				new_clip.name =  FolderName(_this.transform.FindChild("path").GetComponent<UILabel>().text.Substring(0,_this.transform.FindChild("path").GetComponent<UILabel>().text.Length-4),false);
				
				GetObjByFunc("playlist")[0].GO.GetComponent<Core_myplayer>().playlist.Add(new_clip);
				
				
				// Invokes OnClick on the opener's components through SendMessage after each clip
				// is added.
				FoldersOpener.SendMessage("OnClick");
				
				
				www = null;

				Resources.UnloadUnusedAssets();

			}
		}		
	}
	
	
	
	// Use this for initialization
	void Awake () {
		
		_init(buttons, functions);


	}
	
	
	void Start () {



		
		
		
	} 
	
	// Update is called once per frame
	void Update () {
		
	}
}
