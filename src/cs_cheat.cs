/*
 * Collects digits tapped on the cs_cheat_bt buttons. When a sequence starting with 8 and ending
 * with 9 matches one of four codes, it changes the saved hint count or rewrites the lock slots of
 * every level of the stage saved under "stnm". Any other such sequence is discarded.
 */
using UnityEngine;
using System.Collections.Generic;

public class cs_cheat : MonoBehaviour {

	const string sPwHint4000 = "800309";
	const string sPwHint1 = "800209";

	const string sPwUnlock = "813329";
	const string sPwLock = "813309";



	[HideInInspector]
	public bool bActive = false;
	
	[HideInInspector]
	public string sPw = string.Empty;
	
	cs_info csInfo;

	cs_save_state_level csSaveStateLevel;

	static Dictionary<string, int> bf;

	
	void Start () {

		bActive = false;
	
		csInfo = GameObject.Find("em_info").GetComponent<cs_info>();

		csSaveStateLevel = gameObject.GetComponent<cs_save_state_level>();

	}
	
	public void addInput(string sChar){

		var strInput = new System.Text.StringBuilder(sPw);
		strInput.Append(sChar);

		sPw = strInput.ToString();

		// Pressing 8 restarts the buffer, so input always begins at the latest 8.
		if(sChar =="8")
			sPw = "8";

		// Evaluated only once the last character is 9; e.g. "819" matches no code and is cleared
		// by the default case.
		if(sPw[0] == '8' && sPw[sPw.Length-1] == '9')
		{
			switch(sPw){

				case sPwHint4000 :
					print("hint");
					bActive = false;
					sPw = string.Empty;
					csSaveStateLevel.setHintCount(4000);
					csInfo.sendMsg("oven_local_infotxt0");
					break;

				case sPwHint1 :
					print("hint");
					bActive = false;
					sPw = string.Empty;
					csSaveStateLevel.setHintCount(1);
					csInfo.sendMsg("oven_local_infotxt0");
					break;

				case sPwUnlock :
					bActive = false;
					sPw = string.Empty;
				
					// Walks every level of the saved nation and rewrites each slot through
					// setEninfoUnLock, reading missing slots as -1.
					var iStageNation = PlayerPrefs.GetInt("stnm");
				
					var iMaxLevelCount = cs_finger_nation.aiNationLvCount[iStageNation];
				
					for (int i=0; i < iMaxLevelCount; i++){
					
						string strSlotid = "s_{0:D2}_{1:D2}";
					
						int SlotValue = PlayerPrefs.GetInt(string.Format(strSlotid, iStageNation, i),-1);
					
						var setvalue = csSaveStateLevel.setEninfoUnLock(SlotValue);
					
						PlayerPrefs.SetInt(string.Format(strSlotid, iStageNation,i),setvalue) ;
					
					}

					csInfo.sendMsg("oven_local_infotxt0");
	
					break;

				case sPwLock :
					bActive = false;
					sPw = string.Empty;

					var iStageNation2 = PlayerPrefs.GetInt("stnm");

					var iMaxLevelCount2 = cs_finger_nation.aiNationLvCount[iStageNation2];

					for(int i = 0; i < iMaxLevelCount2; i++){

							string strSlotid = "s_{0:D2}_{1:D2}";
						
							// Writes 0 for the first level and -1 for every other.
							if(i ==0)
								PlayerPrefs.SetInt(string.Format(strSlotid, iStageNation2,i),0);
							else
								PlayerPrefs.SetInt(string.Format(strSlotid, iStageNation2,i),-1) ; 
					}

					csInfo.sendMsg("oven_local_infotxt0");

					break;
			

				default :
					sPw = string.Empty;
					bActive = false;
					break;

			}
		}





	}
}
