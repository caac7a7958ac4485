/*
 * Shows a lazily created on-screen GUIText listing named log entries. The entries are held in a
 * hashtable keyed by name and printed sorted by key as "value (key)". Writers only update the
 * table; printLog must be called to refresh the text.
 */
using UnityEngine;
using System.Collections;

public class cs_log : MonoBehaviour {
	private GameObject goGuiText;
	
	private int		iSize;

	private bool    bColor = true;

	private string 	sHeader  = " ";
	private string	sMessage = "debug";

	private Hashtable htLog = new Hashtable();
	
	void Awake(){
		initializeLog();
		DefaultLog();
		printLog();
	}
	public void addLog(string sName,string sLog){
		initializeLog();
		htLog[sName] = sLog;
	}
	public void setIntLog(string sName,int sLog){
		initializeLog();
		htLog[sName] = sLog.ToString();
	}
	public int getIntLog(string sName){
		initializeLog();
		if(htLog.ContainsKey(sName)){
			// Missing keys read as 0; a stored value that is not an integer makes int.Parse throw.
			return int.Parse(htLog[sName].ToString());
		}
		return 0;
	}
	public void printLog(){
		string s = string.Empty;
		// Sorting by key fixes the display order; the header key is a single space, which sorts
		// before letters and digits.
		SortedList r = new SortedList(htLog);
		foreach(DictionaryEntry de in r){	
			s = s + de.Value +" (" + de.Key + ")" + "\n"; 
		}
		goGuiText.guiText.text = s;
 	}

	private void DefaultLog(){
		htLog[sHeader] = sMessage + ", " + Screen.width.ToString() +"x"+ Screen.height.ToString();
	}
	
	private void initializeLog(){
		if(this.goGuiText == null){
			goGuiText = new GameObject("_guitext");
			// GUIText positions are in viewport units, so this sits near the top-left corner.
			goGuiText.transform.position = new Vector3(0.05f, 0.95f, 0f);
			goGuiText.AddComponent(typeof(GUIText));
			goGuiText.guiText.text = sMessage;
			
			// editor
			if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor){
				// Font size 0 uses the font's default size in the editor; mobile players use 22.
				iSize = 0;
			}
			// andorid
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
				iSize = 22;		
			}
			goGuiText.guiText.fontSize = iSize;
			if(bColor){
				goGuiText.guiText.material.color = Color.magenta;
			}else{
				goGuiText.guiText.material.color = Color.white;
			}
			htLog[sHeader] = sMessage;
		}
	}
}
