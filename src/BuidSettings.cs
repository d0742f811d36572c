/*
 * Applies build choices set on this component in Awake. It sets and shows the banner if asked,
 * loads one localization TextAsset per language code from Resources/Localization into the
 * Localization component on the same object, and picks the active language, either fixed or taken
 * from the device.
 */
using UnityEngine;


public class BuidSettings : MonoBehaviour {
	
	public bool banner;
	
	
	public enum LanguageSettings{
		
		Multilang = 0,
		Chinese,
		German,
		Spanish,
		French,
		Italian,
		Japanese,
		Korean,
		Polish,
		Portuguese,
		English
		
		
	}
	
	public LanguageSettings language;
	
	/// <summary>
	/// languages and sys_languages run in parallel, with one entry for each enum value after
	/// Multilang.
	/// </summary>
	private string[] languages = { "CH", "DE", "ES", "FR", "ITA", "JP", "KOR", "PL", "POR", "EN"};
	
	private SystemLanguage[] sys_languages = { SystemLanguage.Chinese , SystemLanguage.German , SystemLanguage.Spanish , SystemLanguage.French , SystemLanguage.Italian , SystemLanguage.Japanese , SystemLanguage.Korean , SystemLanguage.Polish , SystemLanguage.Portuguese , SystemLanguage.English};
	
	// Use this for initialization
	void Awake () {
	
		Banner.hasBanner = banner;
		if(banner){
		
			Banner.EnableBanner();
			
		}
		
		TextAsset[] lang_table = new TextAsset[languages.Length];
		
		for(int i= 0; i<languages.Length; i++){
			
			lang_table[i] = Resources.Load("Localization/" + languages[i],typeof(TextAsset)) as TextAsset;
			
			if(lang_table[i]== null) Debug.LogError("Localization file not found! language = " + languages[i]);
		}
		
		this.gameObject.GetComponent<Localization>().languages = lang_table;
		
		switch(language){
		
			case LanguageSettings.Multilang:
			
				Localization.language = "EN"; 
				
				// Stays EN unless the device language matches an entry in sys_languages.
				for(int i = 0; i < languages.Length ; i++) { if( Application.systemLanguage == sys_languages[i]) Localization.language = languages[i]; }
				
				break;
				
			default:
				// Enum values after Multilang start at 1 while the arrays start at 0, so German
				// (2) gives languages[1] = "DE".
				Localization.language = languages[(int)language - 1];
				break;
		}
		
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
