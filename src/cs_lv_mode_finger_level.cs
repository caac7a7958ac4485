/*
 * Drives one level button in the grid. setNumber gives it a zero-based level index, and setState
 * turns a saved progress value into the lock, number, hint, background and star visuals. A tap on
 * an unlocked button saves the level and loads the game scene after a short delay. Drags are
 * forwarded to cs_lv_mode_static, so the whole grid can be swiped from any button.
 */
using UnityEngine;

public class cs_lv_mode_finger_level : MonoBehaviour {
	/// <summary>
	/// Zero-based level index, written by setNumber; runFunction saves it under "lv".
	/// </summary>
	public int iLevel;

	public GameObject goLvModeStatic;
	cs_lv_mode_static csLvModeStatic;

	public GameObject goHint;
	public GameObject goLock;
	public GameObject goNumber;
	public tk2dTextMesh tktxNumber;
	public tk2dSprite tkspBG;
	public tk2dSprite[] atkspMedal	= new tk2dSprite[3];

	Color coSelected = new Color(0.5137f, 0.384f, 0.30196f, 1f);
	Color coLocked = new Color(1f, 1f, 1f, 1f);

	// Use this for initialization
	void Awake () {
	
	}

	// OnTouch
	void OnDrag( DragGesture drG )
	{
		// The controller is looked up on every drag rather than cached, so goLvModeStatic must be
		// assigned before the first drag.
		csLvModeStatic = (cs_lv_mode_static)goLvModeStatic.GetComponent( typeof( cs_lv_mode_static ) );
		csLvModeStatic.OnDrag(drG);
		cs_lv_mode_static.bClickSelect = false;
	}

	void OnTap(TapGesture tgE)
	{
		// Visibility of the lock object is the gate: only buttons whose setState hid the lock
		// react to taps.
		if (!goLock.activeInHierarchy) 
		{
			int iCurrNation	= PlayerPrefs.GetInt("stnm");
			// With nation 3 and level 7 the key is "s_03_07"; D2 only pads to at least two digits,
			// so level 123 gives "s_03_123".
			string stLvKey	= "s_{0:D2}_{1:D2}";
			int iLevelKey	= PlayerPrefs.GetInt(string.Format(stLvKey, iCurrNation, iLevel), 0);

			// A missing key reads as 0 here, so only an explicitly stored -1 skips the scene
			// change, ad and sound.
			if (iLevelKey != -1) 
			{
				LeanTween.delayedCall(0.05f, runFunction);
				GameManager.Instance().ToMobileNative("AD", "show");
				GameManager.Instance().Effect_sound("sound/empty01_00");
			}


			// The waiting object is spawned for every tap that passes the lock check, whether or
			// not the level key allowed the load.
			GameObject go	= (GameObject)GameObject.Instantiate(Resources.Load("em_Waiting"), new Vector3(0,0,-2), Quaternion.identity);
			go.SetActive(true);

		}
	}

	void runFunction()
	{
		// The level and nation are stored before the scene load so the next scene can read them;
		// cs_lv_mode_static also divides "lv" by 24 to reopen the same page.
		PlayerPrefs.SetInt("lv", iLevel);
		PlayerPrefs.SetInt("stnmsv", PlayerPrefs.GetInt("stnm"));
		Application.LoadLevel("sc_game");
	}

	public void setState(int iInfo){
		// The argument is the raw saved value cast to the enum; a value that matches no case
		// leaves the visuals unchanged.
		switch((cs_save_state_level.enInfoMenu)iInfo){
		case cs_save_state_level.enInfoMenu.LockXhintXMedalX:
			tkspBG.color = coSelected;
			tkspBG.SetSprite("oven_whitebread");
			goLock.SetActive(false);
			goNumber.SetActive(true);
			goHint.SetActive(false);
			for(int i=0; i<atkspMedal.Length; i++)
				atkspMedal[i].SetSprite("oven_star_off");
			break;
			
		// Locked states use the white tint, show goLock and hide the number.
		case cs_save_state_level.enInfoMenu.LockOhintXMedalX:
			tkspBG.color = coLocked;
			tkspBG.SetSprite("oven_whitebread");
			goLock.SetActive(true);
			goNumber.SetActive(false);
			goHint.SetActive(false);
			for(int i=0; i<atkspMedal.Length; i++)
				atkspMedal[i].SetSprite("oven_star_off");
			break;
			
		case cs_save_state_level.enInfoMenu.LockXhintOMedalX:
			tkspBG.color = coSelected;
			tkspBG.SetSprite("oven_whitebread2");
			goLock.SetActive(false);
			goNumber.SetActive(true);
			goHint.SetActive(true);
			for(int i=0; i<atkspMedal.Length; i++)
				atkspMedal[i].SetSprite("oven_star_off");
			break;
			
		// The MedalB, MedalS and MedalG cases light one, two and three stars, counting from index
		// 0; the hint part of each name only toggles goHint.
		case cs_save_state_level.enInfoMenu.LockXhintXMedalB:
			tkspBG.color = coSelected;
			tkspBG.SetSprite("oven_whitebread2");
			goLock.SetActive(false);
			goNumber.SetActive(true);
			goHint.SetActive(false);
			for(int i=0; i<atkspMedal.Length; i++)
				atkspMedal[i].SetSprite(i==0 ? "oven_star" : "oven_star_off");
			break;
			
		case cs_save_state_level.enInfoMenu.LockXhintOMedalB:
			tkspBG.color = coSelected;
			tkspBG.SetSprite("oven_whitebread2");
			goLock.SetActive(false);
			goNumber.SetActive(true);
			goHint.SetActive(true);
			for(int i=0; i<atkspMedal.Length; i++)
				atkspMedal[i].SetSprite(i==0 ? "oven_star" : "oven_star_off");
			break;
			
		case cs_save_state_level.enInfoMenu.LockXhintXMedalS:
			tkspBG.color = coSelected;
			tkspBG.SetSprite("oven_whitebread2");
			goLock.SetActive(false);
			goNumber.SetActive(true);
			goHint.SetActive(false);
			for(int i=0; i<atkspMedal.Length; i++)
				atkspMedal[i].SetSprite((i==0 || i==1) ? "oven_star" : "oven_star_off");
			break;
			
		case cs_save_state_level.enInfoMenu.LockXhintOMedalS:
			tkspBG.color = coSelected;
			tkspBG.SetSprite("oven_whitebread2");
			goLock.SetActive(false);
			goNumber.SetActive(true);
			goHint.SetActive(true);
			for(int i=0; i<atkspMedal.Length; i++)
				atkspMedal[i].SetSprite((i==0 || i==1) ? "oven_star" : "oven_star_off");
			break;
			
		case cs_save_state_level.enInfoMenu.LockXhintXMedalG:
			tkspBG.color = coSelected;
			tkspBG.SetSprite("oven_whitebread2");
			goLock.SetActive(false);
			goNumber.SetActive(true);
			goHint.SetActive(false);
			for(int i=0; i<atkspMedal.Length; i++)
				atkspMedal[i].SetSprite("oven_star");
			break;
			
		case cs_save_state_level.enInfoMenu.LockXhintOMedalG:
			tkspBG.color = coSelected;
			tkspBG.SetSprite("oven_whitebread2");
			goLock.SetActive(false);
			goNumber.SetActive(true);
			goHint.SetActive(true);
			for(int i=0; i<atkspMedal.Length; i++)
				atkspMedal[i].SetSprite("oven_star");
			break;
			
		case cs_save_state_level.enInfoMenu.LockOhintOMedalX:
			tkspBG.color = coLocked;
			tkspBG.SetSprite("oven_whitebread");
			goLock.SetActive(true);
			goNumber.SetActive(false);
			goHint.SetActive(true);
			for(int i=0; i<atkspMedal.Length; i++)
				atkspMedal[i].SetSprite("oven_star_off");
			break;
		}
	}

	public GameObject getChildGameObject(GameObject fromGameObject, string withName) {

		// GetComponentsInChildren includes the root's own Transform and by default skips inactive
		// children; the first exact name match in hierarchy order is returned, otherwise null.
		Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>();
		foreach (Transform t in ts) 
			if (t.gameObject.name == withName) return t.gameObject;
		return null;
	}


	public GameObject getChildGameObjectFindName(GameObject fromGameObject, string withName) {
		
		// Same search, but any object whose name contains withName as a substring matches.
		Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>();
		foreach (Transform t in ts) 
			if (t.gameObject.name.Contains(withName)) return t.gameObject;
		return null;
	}

	public void setNumber(int iNum){
		iLevel = iNum;
		// The label is one-based, so setNumber(0) shows "1".
		tktxNumber.text = (iNum+1).ToString ();
		tktxNumber.Commit ();
	}
}
