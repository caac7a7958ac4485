/*
 * Next-level button. A level is reachable when the next index is within the stage's level count
 * and its PlayerPrefs slot is not locked according to the save component. OnTap runs this check,
 * plays a sound and moves on; checkNext repeats the check for callers, and setOnOff shows or hides
 * the sprite that OnTap also requires to be visible.
 */
using UnityEngine;

public class cs_bt_next : MonoBehaviour {

	public GameObject goManager;
	
	private cs_manager csManager;
	
	public GameObject goHint;
	
	private cs_hint csHint;
	
	public GameObject goSave;
	
	private cs_save_state_level csSave;
	
	private int iLvCount;
	private int iLvCur;
	private int iStCur;
	
	

	[HideInInspector]
	public bool bEnabled = true;

	
	public GameObject goBtSprite;

	void Awake()

	{

		csManager = (cs_manager)goManager.GetComponent(typeof(cs_manager));

		csHint = (cs_hint)goHint.GetComponent(typeof(cs_hint));

		csSave = (cs_save_state_level)goSave.GetComponent(typeof(cs_save_state_level));
		
	}


	void OnTap(TapGesture gesture)

	{

			bool isLockAtIndex = true;
			bool findChk = false;

			
			iLvCur = cs_manager.iCurLevelid;
			
			iLvCount = csManager.getLevelsCount();
			
			int iNextLevel = iLvCur+1;

			if(0 <= iNextLevel && iNextLevel < iLvCount){
			
				// Keys are zero-padded to two digits, e.g. stage 1 level 12 gives "s_01_12".
				string strSlotid = "s_{0:D2}_{1:D2}";
			
				// A missing key reads as 0 here; checkNext uses -1 instead.
				int SlotValue = PlayerPrefs.GetInt(string.Format(strSlotid, cs_manager.iCurStageid, iNextLevel), 0);
			
				isLockAtIndex = csSave.isLockAtIndex(SlotValue);

				findChk = true;

			}else
			{

				findChk = false;

			}

			// Taps are ignored while the sprite is hidden, so setOnOff(false) also disables the
			// button.
			if(!isLockAtIndex && findChk && goBtSprite.activeInHierarchy)
			{

				GameManager.Instance().Effect_sound("sound/empty01_00");

				runFunction();

			}




	}

	public bool checkNext()
	{
		bool isLockAtIndex = true;
		bool findChk = false;


		iLvCur = cs_manager.iCurLevelid;
		
		iLvCount = csManager.getLevelsCount();
		
		int iNextLevel = iLvCur+1;
		
		// E.g. current level 4 of 5 gives index 5, out of range, so false is returned without
		// reading prefs.
		if(0 <= iNextLevel && iNextLevel < iLvCount){
			
			string strSlotid = "s_{0:D2}_{1:D2}";
			
			int SlotValue = PlayerPrefs.GetInt(string.Format(strSlotid, cs_manager.iCurStageid, iNextLevel), -1);
			
			isLockAtIndex = csSave.isLockAtIndex(SlotValue);
			
			findChk = true;
			
		}else
		{
			
			findChk = false;
			
		}


		if(!isLockAtIndex && findChk)
		{


			return true;
		}
		else
			return false;
	}


	public void setOnOff(bool bOnoff)
	{
		if(bOnoff)
		{
			goBtSprite.SetActive(true);
			

			bEnabled = true;
		}
		else
		{
			goBtSprite.SetActive(false);

			

			bEnabled = false;
		}
	}

	void runFunction()
	{

			iLvCount = csManager.getLevelsCount();
			
			iLvCur = cs_manager.iCurLevelid;
			
			iStCur = cs_manager.iCurStageid;
			
			int iNextLevel = iLvCur+1;
			
			if(0 <= iNextLevel && iNextLevel < iLvCount){
				
				
				// The hint is cleared before the next level is loaded.
				csHint.skipHint();

				csManager.GotoStageLevel(iStCur,iNextLevel);
				
				
			}

	}

}
